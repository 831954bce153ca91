using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Extensibility;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using System.Threading;
using PelriRia.Licensing;
using PelriRia.TrialWizards;
using PelriRia.TabWizard;
using PelriRia.Tools;
using PelriRia.ConsolidationManager.Forms;
using System.Diagnostics;
using CMShimLib;
using IPictureDisp = stdole.IPictureDisp;

namespace PelriRia.ConsolidationManager
{
	/// <summary>
	/// Главный класс
	/// </summary>
	[GuidAttribute("92B28419-57A8-4C17-8AB9-1958E6F72E92"), ProgId("ConsolidationManager.Connect")]
	public partial class Connect : IDTExtensibility2, IRibbonExtensibility
	{
		/// <summary>
		/// Приложение Excel
		/// </summary>		
		public static Excel.Application ExcelApp = null;
		/// <summary>
		/// Командная панель
		/// </summary>
		private static Office.CommandBar CmdBar = null;
		/// <summary>
		/// Процесс показа справки
		/// </summary>
		private static Process process;
		/// <summary>
		/// Признак того, продукт зарегистрирован, или нет
		/// </summary>
		private static bool _isRegistered = false;
		/// <summary>
		/// Объект аддина
		/// </summary>
		private object AddInInstance;
		/// <summary>
		/// Кнопка упрощенного режима
		/// </summary>
		private static Office.CommandBarButton SimpleBtn;
		/// <summary>
		/// Кнопка расширенного режима
		/// </summary>
		private static Office.CommandBarButton AdvancedBtn;
		/// <summary>
		/// Кнопка для вызова подменю "Помощь"
		/// </summary>
		private static Office.CommandBarPopup HelpBtn;
		/// <summary>
		/// Кнопка для вызова формы "О программе"
		/// </summary>
		private static Office.CommandBarButton AboutBtn;
		/// <summary>
		/// Кнопка для загрузки инструкции
		/// </summary>
		private static Office.CommandBarButton ContentsBtn;
		/// <summary>
		/// Кнопка для регистрации
		/// </summary>
		private static Office.CommandBarButton RegisterBtn;
		/// <summary>
		/// Кнопка для вызова подменю "Язык"
		/// </summary>
		private static Office.CommandBarPopup LangBtn;
		/// <summary>
		/// Кнопка для выбора английского языка
		/// </summary>
		private static Office.CommandBarButton EnglishBtn;
		/// <summary>
		/// Кнопка для вызова лицензионного соглашения
		/// </summary>
		private static Office.CommandBarButton LicenseBtn;
		/// <summary>
		/// Кнопка для перехода в домашнюю страницу
		/// </summary>
		private static Office.CommandBarButton HomepageBtn;
		/// <summary>
		/// Кнопка для выбора русского языка
		/// </summary>
		private static Office.CommandBarButton RussianBtn;
		/// <summary>
		/// Форма расширенного алгоритма
		/// </summary>
		private AdvancedForm AdvForm;
		/// <summary>
		/// Форма упрощеннного алгоритма консолидации
		/// </summary>
		private SimpleForm SimForm;
		/// <summary>
		/// Признак того, продукт зарегистрирован, или нет
		/// </summary>
		public static bool IsRegistered
		{
			// Set only by CheckRegister; SelectBooks reads it to cap how many files an
			// unregistered copy may add.
			get
			{
				return _isRegistered;
			}
			set
			{
				_isRegistered = value;
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		public Connect()
		{
			// Runs when Excel creates the add-in, before any of its forms exist, so every dialog
			// gets themed controls.
			Application.EnableVisualStyles();
        }

		/// <summary>
		/// Переход на домашнюю страницу
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void HomepageBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// The Homepage resource is passed to the shell, which opens it with its default
			// handler.
			System.Diagnostics.Process.Start(Resources.ConsolidationManager.Homepage);
		}
		/// <summary>
		/// Показываем лицензионное соглашние
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void LicenseBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			ShowLicense();
		}

		/// <summary>
		/// Регистрация
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void RegisterBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			DoRegister();
		}
		/// <summary>
		/// Показ формы "О программе"
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void AboutBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			ShowAbout();
		}
		/// <summary>
		/// Русский язык
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void RussianBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			ChangeLanguage("ru");
		}
		/// <summary>
		/// Английский язык
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void EnglishBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			ChangeLanguage("en");
		}
		
		/// <summary>
		/// Начало работы алгоритма
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void SimpleBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			SimFormStart();
		}
		/// <summary>
		/// Вызов расширенного алгоритма работы
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void AdvancedBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			AdvFormStart();
		}
		/// <summary>
		/// Показываем справку
		/// </summary>
		/// <param name="Ctrl">Элемент управления командной панели</param>
		/// <param name="CancelDefault">Признак отмены действия</param>
		private void ContentsBtn_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			ShowContents();
		}

        /// <summary>
        /// The same ribbon XML is returned for every RibbonID. Callback names in it, such as
        /// OnSimpleClick, GetImage and GetImageLanguageSwitch, must match public methods of this
        /// class.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            return PelriRia.ConsolidationManager.Resources.ConsolidationManager.RibbonUI;
        }
        /// <summary>
        /// Вывод упрощенной формы консолидации
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnSimpleClick(CMShimLib.IRibbonControl ctrl)
        {
            SimFormStart();
        }
        /// <summary>
        /// Вызов расширенного алгоритма работы
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnAdvancedClick(CMShimLib.IRibbonControl ctrl)
        {
            AdvFormStart();
        }
        /// <summary>
        /// Изменение языка формы
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnLanguageChange(CMShimLib.IRibbonControl ctrl)
        {
            // The tag comes from the ribbon XML, for example "ru-RU"; the toolbar passes "ru" or
            // "en", which CreateSpecificCulture widens to a specific culture.
            ChangeLanguage(ctrl.Tag);
        }
        /// <summary>
        /// Регистрация
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnRegister(CMShimLib.IRibbonControl ctrl)
        {
            DoRegister();
        }
        /// <summary>
        /// Переход на домашнюю страницу
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnUrlOpen(CMShimLib.IRibbonControl ctrl)
        {
            Process.Start(Resources.ConsolidationManager.Homepage);
        }
        /// <summary>
        /// Вывод окна с описанием приложения
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnAbout(CMShimLib.IRibbonControl ctrl)
        {
            ShowAbout();
		}
        /// <summary>
        /// Вывод соглашения
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnLicense(CMShimLib.IRibbonControl ctrl)
        {
            ShowLicense();
        }
        /// <summary>
        /// Показываем справку
        /// </summary>
        /// <param name="ctrl">Выбранный элемент</param>
        public void OnHelp(CMShimLib.IRibbonControl ctrl)
        {
            ShowContents();
        }
        /// <summary>
        /// Вывод окна с описанием приложения
        /// </summary>
        public static void ShowAbout()
        {
            // The saved UI language is set first so the dialog loads its strings in it.
            Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
            CMAbout myAbout = new CMAbout();
            myAbout.ShowDialog();
            // Only the formatting culture is reset to en-US here; the UI culture keeps the saved
            // language.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // May open the licence wizards if no valid licence is found.
            CheckRegister();
        }
		/// <summary>
		/// Возвращает изображени для соответствующего пункта контроля
		/// </summary>
		/// <param name="control">Выбранный контрол</param>
		public IPictureDisp GetRegImage(IRibbonControl control) 
        { 
			// Each call builds a fresh bitmap from the icon resource for the ribbon.
			return CustomAxHost.GetIPictureDispFromImage(Resources.ConsolidationManager.register_icon.ToBitmap());
		}
		public IPictureDisp GetHPImage(IRibbonControl control) 
		{
			return CustomAxHost.GetIPictureDispFromImage(Resources.ConsolidationManager.web_page_icon.ToBitmap());
		}
		public IPictureDisp GetLicImage(IRibbonControl control) 
		{
			return CustomAxHost.GetIPictureDispFromImage(Resources.ConsolidationManager.license_agreement_icon.ToBitmap());
		}
		public IPictureDisp GetImage(IRibbonControl control)
		{
			return CustomAxHost.GetIPictureDispFromImage(Resources.ConsolidationManager.consolidation_icon.ToBitmap());
		}
		public IPictureDisp GetImageLanguageSwitch(IRibbonControl control)
		{
			return CustomAxHost.GetIPictureDispFromImage(Resources.ConsolidationManager.language_icon.ToBitmap());
		}
		public IPictureDisp GetHelpImage(IRibbonControl control)
		{
			return CustomAxHost.GetIPictureDispFromImage(Resources.ConsolidationManager.help_icon.ToBitmap());
		}
		/// <summary>
		/// Read by the ribbon when it queries the control; CheckRegister hides only the toolbar
		/// button.
		/// </summary>
		public bool GetRegistrationVisible(IRibbonControl control)
		{
			return !IsRegistered;
		}
		/// <summary>
		/// Вызов расширенного алгоритма работы
		/// </summary>
		private void AdvFormStart()
		{
			#region Если открыты какие-либо листы - начинаем консолидацию
			// At least one workbook must be open; otherwise only a message is shown, in the saved
			// language.
			if (ExcelApp.Workbooks.Count > 0)
			{
				AdvForm.InitTree();
				AdvForm.InitRanges();
				AdvForm.Show();
			}
			else
			{
				Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
				MessageBox.Show(Resources.ConsolidationManager.NoOpenedFiles, "Advanced Consolidation Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			#endregion
		}
		/// <summary>
		/// Смена языка
		/// </summary>
		public static void ChangeLanguage(string lang)
		{
			// The notice appears in the old language, since the new culture is stored only
			// afterwards. Dialogs set the thread's UI culture from UserSettings before showing, so
			// the change appears at the next dialog; forms already built keep their text.
			Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
			MessageBox.Show(
				Resources.ConsolidationManager.LanguageChange,
				"Advanced Consolidation Manager",
				MessageBoxButtons.OK,
				MessageBoxIcon.Information
			);
			UserSettings.Current.Culture = System.Globalization.CultureInfo.CreateSpecificCulture(lang);
			UserSettings.Current.Save();
		}

		/// <summary>
		/// Вызов упрощенного алгоритма
		/// </summary>
		private void SimFormStart()
		{
			// The form is reused between openings, so its tree and wizard page are reset before it
			// is shown.
			SimForm.selectBooksControl.InitTree();
			SimForm.SimpleWizard.BackTo(SimForm.pageStart);
			SimForm.Show();
		}
		/// <summary>
		/// Получает лицензию
		/// </summary>
		public static MlLicense GetLicense()
		{
			// Returns null when no usable licence is left after the wizards. With no licence the
			// start wizard repeats as long as the user switched language in it, so it reopens in
			// the new language; closing it any other way ends the loop.
			MlLicense license = MlLicenseManager.LoadLicense();
			if(license == null)
			{
				bool languageChanged = true;
				while(languageChanged && (license == null))
				{
					MyStartWizard dlgWizard = new MyStartWizard();
					dlgWizard.ShowDialog();
					WizardState state = dlgWizard.WizardResult;
					languageChanged = dlgWizard.languageChanged;
					license = MlLicenseManager.LoadLicense();
					//Меняем язык
					if(languageChanged)
					{
                        // The wizard changed the thread's UI culture; storing it makes later
                        // dialogs use the same language.
                        UserSettings.Current.Culture = Thread.CurrentThread.CurrentUICulture;
					}
				};
			}
			else if(license.LicenseType == LicenseType.Trial)
			{
				// A trial is over when its day count falls outside 0 to TrialPeriod, so a negative
				// count also counts as expired. After the end wizard, a licence that is still a
				// trial is treated as none.
				if (license.ActivityDays < 0 || license.ActivityDays > MlLicenseManager.TrialPeriod)
				{
					EndWizard end = new EndWizard();
					end.ShowDialog();
					license = MlLicenseManager.LoadLicense();
					if(license.LicenseType == LicenseType.Trial)
						license = null;
				}
			}
			return license;
		}
        /// <summary>
        /// Регистрация
        /// </summary>
        public static void DoRegister()
        {
            MyRegistration reg = new MyRegistration();
            reg.ShowDialog();
            CheckRegister();
        }
		/// <summary>
		/// Проверка статуса продукта
		/// </summary>
		public static void CheckRegister()
		{
			MlLicense license = GetLicense();
			// No licence leaves IsRegistered at its previous value.
			if (license == null) return;
			IsRegistered = (license.LicenseType == LicenseType.Registered);
			// The toolbar button is only ever hidden here, never shown again.
			if (IsRegistered && RegisterBtn != null)
			{
				RegisterBtn.Visible = false;
			}
		}
		/// <summary>
		/// Показываем справку
		/// </summary>
		public static void ShowContents()
		{
			ShowHelp("/intro.htm");
		}
		/// <summary>
		/// Переходим в домашний раздел сайта
		/// </summary>
		public static void GoHomepage()
		{
			Process.Start(Resources.ConsolidationManager.Homepage);
		}
		/// <summary>
		/// Показываем лицензионное соглашение
		/// </summary>
		public static void ShowLicense()
		{
			ShowHelp("/license.htm");
		}
		/// <summary>
		/// Возвращает полный путь к справочному файлу
		/// </summary>
		public static string GetHelpFilePath()
		{
			// Example: add-in in C:\Addin and XmlCultureInfo "en" gives C:\Addin\acm.en.chm.
			return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\acm." +
				UserSettings.Current.XmlCultureInfo + ".chm";
		}

		/// <summary>
		/// Показывает окно справки по запрошенной странице.
		/// </summary>
		/// <param name="pageUrl">Страница справки</param>
		public static void ShowHelp(string pageUrl)
		{
			// Only one help window is kept: a viewer still running from an earlier call is killed
			// and its handle freed before the new one starts.
			if (process != null && !process.HasExited)
				process.Kill();
			if (process != null)
				process.Dispose();
			process = new Process();
			process.StartInfo.FileName = "hh.exe";
			// Example: with XmlCultureInfo "en" and page "/intro.htm" the argument is the help
			// file path followed by "::/htmls_en/intro.htm", a topic inside the compiled help
			// file.
			process.StartInfo.Arguments = GetHelpFilePath() + "::/htmls_" + UserSettings.Current.XmlCultureInfo + pageUrl;
			process.Start();
		}
		#region Обязательные функции, реализующие необходимые для работы аддина интерфейсы
		/// <summary>
		/// Реализация выгрузки аддина
		/// </summary>
		/// <param name="disconnectMode">Любой д.п.</param>
		/// <param name="custom">Любой д.п.</param>
		public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
		{
			#region Запоминаем положение командной панели
			// The toolbar's place and visibility are read before the delete below, while the bar
			// still exists, and saved for the next load.
			if (CmdBar != null)
			{
				UserSettings.Current.CommandBarTop = CmdBar.Top;
				UserSettings.Current.CommandBarLeft = CmdBar.Left;
	
				UserSettings.Current.CommandBarPosition = CmdBar.Position;
				UserSettings.Current.CommandBarVisible = CmdBar.Visible;
	
				UserSettings.Current.CommandBarRowIndex = CmdBar.RowIndex;
				UserSettings.Current.Save();
			}
			#endregion
			#region Удаляем командную панель, если аддин выгружается пользователем
			// The bar is removed only when the user unloads the add-in; on Excel shutdown it
			// stays, with its saved position.
			if (disconnectMode == ext_DisconnectMode.ext_dm_UserClosed && CmdBar != null)
			{
				CmdBar.Delete();
			}
			#endregion
			// Forces release of COM wrappers still held here so they do not keep Excel running.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Реализация необходимых операций при обновлении
		/// </summary>
		/// <param name="custom">Любой д.п.</param>
		public void OnAddInsUpdate(ref Array custom)
		{
		}
		
		/// <summary>
		/// Любой д.п.
		/// </summary>
		/// <param name="custom"></param>
		public void OnStartupComplete(ref Array custom)
		{
		}
		
		/// <summary>
		/// Любой д.п.
		/// </summary>
		/// <param name="custom"></param>
		public void OnBeginShutdown(ref Array custom)
		{
		}
		
		#endregion

	}
}
