/*
 * Keeps per-user add-in preferences (UI culture and the command bar's position, visibility and
 * row) as one lazily loaded shared instance stored in an XML file under local application data.
 * Current loads it on first access. Load falls back to defaults when the file can't be read. Save
 * writes the file and also stores the language code in the registry. Culture is skipped by the
 * serializer and round-trips through XmlCultureInfo.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using System.Globalization;
using Microsoft.Win32;
using Office = Microsoft.Office.Core;

namespace PelriRia.ConsolidationManager
{
	[Serializable]
	public class UserSettings
	{
		/// <summary>
		/// Cached instance returned by Current; null until first access.
		/// </summary>
		private static UserSettings _current = null;
		
		private CultureInfo _culture;

        private int _commandBarLeft;
        private int _commandBarTop;
        private bool _commandBarVisible;
        private Office.MsoBarPosition _commandBarPosition;
        private int _commandBarRowIndex;

        /// <summary>
        /// Defaults used when no settings file is read: the current thread's UI culture, a visible
        /// bar docked at the top, row 0.
        /// </summary>
        private UserSettings()
        {
			_culture = Thread.CurrentThread.CurrentUICulture;
			_commandBarVisible = true;
			_commandBarPosition = Office.MsoBarPosition.msoBarTop;
			_commandBarRowIndex = 0;

        }
		
		private static UserSettings Load()
		{
			UserSettings settings = null;
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof( UserSettings ));
				using(FileStream fs = new FileStream(SettingsFile, System.IO.FileMode.Open)){
					settings = (UserSettings)ser.Deserialize(fs);
				}
			}
			catch{
				settings = new UserSettings();
			}
			return settings;
		}

		public void Save()
		{
			// Creates the folder if it is absent, so the file stream can be opened.
			Directory.CreateDirectory(SettingsDirectory);
			
			XmlSerializer ser = new XmlSerializer(typeof( UserSettings ));
			// FileMode.Create overwrites any earlier file.
			using(FileStream fs = new FileStream(SettingsFile, System.IO.FileMode.Create)){
				ser.Serialize(fs, this);
			}

			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\Office Assistance\Advanced Consolidation Manager");
			rk.SetValue("Language", this.XmlCultureInfo);
			rk.Close();
		}
		
		public static string SettingsDirectory{
			get{
				return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Office Assistance\Advanced Consolidation Manager\";
			}
		}

		public static string SettingsFile{
			get{
				return SettingsDirectory + @"Settings.xml";
			}
		}
		
		public static UserSettings Current{
			get{
				if (_current == null){
					_current = Load();
				}
				
				return _current;
			}
		}
		
		[XmlIgnore]
		public CultureInfo Culture{
			get{
				return _culture;
			}
			set{
				_culture = value;
			}
		}

		/// <summary>
		/// Serialized form of Culture. It writes only the two-letter language, e.g. "ru". Reading
		/// it back goes through CreateSpecificCulture, which gives a specific culture for that
		/// language.
		/// </summary>
		public string XmlCultureInfo
		{
			get{
				return Culture.TwoLetterISOLanguageName;
			}
			set{
				Culture = CultureInfo.CreateSpecificCulture(value);
			}
		}

        public int CommandBarLeft
        {
            get { return _commandBarLeft; }
            set { _commandBarLeft = value; }
        }
        public int CommandBarTop
        {
            get { return _commandBarTop; }
            set { _commandBarTop = value; }
        }
        public bool CommandBarVisible
        {
            get { return _commandBarVisible; }
            set { _commandBarVisible = value; }
        }
        public Office.MsoBarPosition CommandBarPosition
        {
            get { return _commandBarPosition; }
            set { _commandBarPosition = value; }
        }

        public int CommandBarRowIndex
        {
            get { return _commandBarRowIndex; }
            set { _commandBarRowIndex = value; }
        }
	}
}
