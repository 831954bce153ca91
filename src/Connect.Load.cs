/*
 * Runs when Excel connects the add-in: it stores the application and add-in objects, applies the
 * user's UI culture, points the license manager at its registry path and key table, and runs the
 * registration check. It then creates both forms and builds a command bar whose buttons and popups
 * route clicks to the handlers. While the advanced form is visible, selection changes on any sheet
 * are forwarded to it. OnControlsLoad only keeps the ribbon object it is given. The order matters:
 * the culture is set before any form or resource caption is created, so those lookups use that
 * culture.
 */
using System;
using System.Threading;
using Extensibility;
using PelriRia.Licensing;
using CMShimLib;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace PelriRia.ConsolidationManager
{
	/// <summary>
	/// Загрузка аддина: лицензия, формы и командная панель
	/// </summary>
	public partial class Connect
	{
		/// <summary>
		/// Лента Excel
		/// </summary>
		private IRibbonUI ribbon;

		/// <summary>
		/// Реализация загрузки аддина
		/// </summary>
		/// <param name="application">Приложение Excel</param>
		/// <param name="connectMode">Любой д.п.</param>
		/// <param name="addInInst">Объект аддина</param>
		/// <param name="custom">Любой д.п.</param>
		public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
		{
			ExcelApp = (Excel.Application)application;
			AddInInstance = addInInst;
			Thread.CurrentThread.CurrentUICulture = UserSettings.Current.Culture;
			// LoadLicense, Register and StartTrial all read the path and key table stored here, so
			// this call has to come before CheckRegister and before any other license call.
			MlLicenseManager.Initialize(@"Software\Office Assistance\Advanced Consolidation Manager", Resources.ConsolidationManager.keys);
			CheckRegister();
			SimForm = new SimpleForm(ExcelApp);
			AdvForm = new AdvancedForm(ExcelApp);
			// Subscribed once per connection. The handler runs for every selection change in every
			// workbook and only acts while the advanced form is shown.
			ExcelApp.SheetSelectionChange += new Excel.AppEvents_SheetSelectionChangeEventHandler(ExcelApp_SheetSelectionChange);

			#region Создаем командную панель
			// The last argument marks the bar as temporary, so Office does not keep it after Excel
			// closes. The bar is rebuilt on each connection, and its position is restored from
			// settings below.
			CmdBar = ExcelApp.CommandBars.Add("Advanced Consolidation Manager", UserSettings.Current.CommandBarPosition, Type.Missing, true);
			SimpleBtn = AddButton(CmdBar.Controls, Resources.ConsolidationManager.BtnSimple, SimpleBtn_Click);
			AdvancedBtn = AddButton(CmdBar.Controls, Resources.ConsolidationManager.BtnAdvanced, AdvancedBtn_Click);
			HelpBtn = AddPopup(CmdBar.Controls, Resources.ConsolidationManager.BtnHelp);
			ContentsBtn = AddButton(HelpBtn.Controls, Resources.ConsolidationManager.BtnHelpCM, ContentsBtn_Click);
			AboutBtn = AddButton(HelpBtn.Controls, Resources.ConsolidationManager.BtnAbout, AboutBtn_Click);
			RegisterBtn = AddButton(HelpBtn.Controls, Resources.ConsolidationManager.BtnRegistration, RegisterBtn_Click);
			// IsRegistered is read after CheckRegister has run. The registration item is shown
			// only for an unregistered copy.
			RegisterBtn.Visible = !IsRegistered;
			LicenseBtn = AddButton(HelpBtn.Controls, Resources.ConsolidationManager.BtnLicense, LicenseBtn_Click);
			HomepageBtn = AddButton(HelpBtn.Controls, Resources.ConsolidationManager.BtnHomePage, HomepageBtn_Click);
			LangBtn = AddPopup(CmdBar.Controls, Resources.ConsolidationManager.BtnLanguage);
			EnglishBtn = AddButton(LangBtn.Controls, Resources.ConsolidationManager.BtnEnglish, EnglishBtn_Click);
			RussianBtn = AddButton(LangBtn.Controls, Resources.ConsolidationManager.BtnRussian, RussianBtn_Click);

			// The saved row, offsets and visibility are applied after all controls are added, once
			// the bar has its final size.
			CmdBar.RowIndex = UserSettings.Current.CommandBarRowIndex;
			CmdBar.Top = UserSettings.Current.CommandBarTop;
			CmdBar.Left = UserSettings.Current.CommandBarLeft;
			CmdBar.Visible = UserSettings.Current.CommandBarVisible;
			#endregion
		}

		/// <summary>
		/// Добавляет кнопку на командную панель
		/// </summary>
		private static Office.CommandBarButton AddButton(Office.CommandBarControls controls, string caption, Office._CommandBarButtonEvents_ClickEventHandler click)
		{
			// Passing true for Temporary keeps each control out of Excel's saved toolbar state, in
			// the same way as the bar itself.
			Office.CommandBarButton btn = (Office.CommandBarButton)controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
			btn.Caption = caption;
			btn.Click += click;
			return btn;
		}

		/// <summary>
		/// Добавляет подменю на командную панель
		/// </summary>
		private static Office.CommandBarPopup AddPopup(Office.CommandBarControls controls, string caption)
		{
			Office.CommandBarPopup popup = (Office.CommandBarPopup)controls.Add(Office.MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
			popup.Caption = caption;
			return popup;
		}

		/// <summary>
		/// Выделение ячеек на листе: пока открыта форма расширенного режима, диапазон идет в ее поле
		/// </summary>
		/// <param name="Sh">Лист</param>
		/// <param name="Target">Выделенный диапазон</param>
		private void ExcelApp_SheetSelectionChange(object Sh, Excel.Range Target)
		{
			// Selections made while the advanced form is hidden are ignored, so the form never
			// receives a range it is not showing.
			if (AdvForm.Visible)
				AdvForm.SetRangeText(Target);
		}

		/// <summary>
		/// Загрузка ленты
		/// </summary>
		/// <param name="ribbonUI">Лента</param>
		public void OnControlsLoad(IRibbonUI ribbonUI)
		{
			ribbon = ribbonUI;
		}
	}
}
