using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Win32;
using PelriRia.ConsolidationManager;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConsolidationManager.Tests
{
	/// <summary>
	/// Shared setup: a clean user, the add-in loaded into the stand-in Excel as Excel loads it,
	/// workbooks written to disk, and modal dialogs answered from a WinForms timer.
	/// </summary>
	static class Harness
	{
		public const string RegPath = @"Software\Office Assistance\Advanced Consolidation Manager";

		/// <summary>
		/// Forgets the settings file, the registry key (language, licence) and the loaded settings;
		/// Mono's file dialog opens in the temp folder, not in a folder an earlier run left in its settings.
		/// </summary>
		public static void ResetUser()
		{
			typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
				.Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetTempPath() });
			if (File.Exists(UserSettings.SettingsFile))
				File.Delete(UserSettings.SettingsFile);
			Registry.CurrentUser.DeleteSubKeyTree(RegPath, false);
			typeof(UserSettings).GetField("_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Connect.IsRegistered = false;
		}

		/// <summary>Loads the add-in into a new stand-in Excel with the given books open; the first start's wizard is finished.</summary>
		public static Connect Load(out Excel.Application app, params string[] books)
		{
			ResetUser();
			app = new Excel.ApplicationClass();
			foreach (string b in books)
				app.Workbooks.Open(b, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, false);
			Connect connect = new Connect();
			Array custom = null;
			Answer(f => f.GetType().Name == "MyStartWizard" && Click(f, "nextButton", "nextButton", "nextButton", "nextButton"));
			connect.OnConnection(app, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			return connect;
		}

		/// <summary>
		/// From now on, each timer tick offers every open form to the handler until it returns true once.
		/// </summary>
		public static void Answer(Func<Form, bool> handler)
		{
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					if (f.Visible && handler(f))
					{
						timer.Stop();
						return;
					}
			};
			timer.Start();
		}

		/// <summary>Closes the next message box and returns its text through the given holder.</summary>
		public static void CloseMessage(Action<string> text)
		{
			Answer(f =>
			{
				if (f.GetType().Name != "MessageBoxForm")
					return false;
				text(Field<string>(f, "msgbox_text"));
				f.Close();
				return true;
			});
		}

		/// <summary>Clicks the named buttons of a form or control in turn.</summary>
		public static bool Click(object owner, params string[] buttons)
		{
			foreach (string b in buttons)
				Field<Button>(owner, b).PerformClick();
			return true;
		}

		/// <summary>Reads a field of any visibility, declared on the type or one of its bases.</summary>
		public static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (fi != null)
					return (T)fi.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>Writes a workbook whose sheets hold the given rows, starting at A1.</summary>
		public static string Book(string dir, string name, params object[][][] sheets)
		{
			Excel.Application app = new Excel.ApplicationClass();
			Excel.Workbook wb = app.Workbooks.Add(Type.Missing);
			for (int s = 0; s < sheets.Length; s++)
			{
				Excel.Worksheet ws = (Excel.Worksheet)wb.Worksheets[s + 1];
				for (int r = 0; r < sheets[s].Length; r++)
					for (int c = 0; c < sheets[s][r].Length; c++)
						((Excel.Range)ws.get_Range("A1", Type.Missing).get_Item(r + 1, c + 1)).Value = sheets[s][r][c];
			}
			string path = Path.Combine(dir, name);
			wb.SaveAs(path, Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
				Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			app.Quit();
			return path;
		}

		/// <summary>A new empty folder for one test's files.</summary>
		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "cm-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
