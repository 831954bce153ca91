/*
 * Checks how the add-in works with the host: what disconnecting saves and deletes, which callbacks
 * the ribbon names, switching language from the toolbar, the help viewer process, and reloading
 * saved settings. AddInTest, which LicenseTests also uses, gives each test an English UI culture
 * and puts both thread cultures back in Dispose, which xUnit calls after every test. Button walks
 * the toolbar by a path of captions, and Saved reads elements from the settings file on disk.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using CMShimLib;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Win32;
using PelriRia.ConsolidationManager;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ConsolidationManager.Tests
{
	/// <summary>Toolbar and settings look-ups; each test runs for an English user and restores the thread's cultures.</summary>
	public abstract class AddInTest : IDisposable
	{
		/// <summary>
		/// Captured before the constructor changes the UI culture, so Dispose restores whatever the
		/// test or the add-in set.
		/// </summary>
		readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;

		protected AddInTest()
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = uiCulture;
		}

		protected static CommandBar Bar(Excel.Application app)
		{
			return app.CommandBars.Cast<CommandBar>().Single();
		}

		/// <summary>The toolbar button reached through the given captions, menu first.</summary>
		protected static CommandBarButton Button(Excel.Application app, params string[] path)
		{
			CommandBarControls cs = Bar(app).Controls;
			CommandBarControl c = null;
			foreach (string p in path)
			{
				// Each caption must match exactly one control at its level. For a popup the search
				// moves into its controls; if a caption before the last names a plain button, cs
				// becomes null and the next step throws. For example, ("Help", "About") finds the
				// Help popup and then About inside it.
				c = cs.Cast<CommandBarControl>().Single(x => x.Caption == p);
				cs = (c as CommandBarPopup)?.Controls;
			}
			return (CommandBarButton)c;
		}

		/// <summary>Values of the named elements in Settings.xml.</summary>
		protected static string[] Saved(params string[] names)
		{
			// Reads from disk, so only what the add-in has already written is seen. A missing
			// element makes Value throw on the null that Element returns.
			XElement x = XDocument.Load(UserSettings.SettingsFile).Root;
			return names.Select(n => x.Element(n).Value).ToArray();
		}
	}

	public class ConnectTests : AddInTest
	{
		[Fact]
		public void UnloadSavesBarPlaceAndDeletesBarOnlyWhenUserCloses()
		{
			Excel.Application app;
			Connect c = Harness.Load(out app);
			CommandBar bar = Bar(app);
			bar.Top = 120;
			bar.Left = 40;
			bar.RowIndex = 2;
			bar.Position = MsoBarPosition.msoBarFloating;
			bar.Visible = false;
			Array custom = null;

			// Host shutdown saves the bar's place but keeps the same bar.
			c.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			Assert.Same(bar, Bar(app));
			Assert.Equal(new[] { "120", "40", "2", "msoBarFloating", "false" },
				Saved("CommandBarTop", "CommandBarLeft", "CommandBarRowIndex", "CommandBarPosition", "CommandBarVisible"));

			bar.Top = 7;
			// User close saves again, which is why Top reads 7, and also deletes the bar.
			c.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			Assert.Empty(app.CommandBars);
			Assert.Equal("7", Saved("CommandBarTop")[0]);
		}

		[Fact]
		public void RibbonCallbacksArePublicMethodsOfConnect()
		{
			Excel.Application app;
			Connect c = Harness.Load(out app);
			XElement ui = XElement.Parse(c.GetCustomUI("Microsoft.Excel.Workbook"));
			string[] kinds = { "onAction", "getVisible", "getImage", "loadImage", "onLoad" };
			// Collects every callback attribute of these kinds anywhere in the ribbon XML.
			XAttribute[] callbacks = ui.DescendantsAndSelf().Attributes().Where(a => kinds.Contains(a.Name.LocalName)).ToArray();

			Assert.Equal("customUI", ui.Name.LocalName);
			// Every callback name the XML uses must be one of the listed names.
			Assert.Subset(callbacks.Select(a => a.Value).ToHashSet(), new[] { "OnControlsLoad", "OnSimpleClick", "OnAdvancedClick",
				"OnLanguageChange", "OnRegister", "OnUrlOpen", "OnAbout", "OnLicense", "OnHelp", "GetRegistrationVisible" }.ToHashSet());
			// Each callback must resolve to a public method of Connect that takes IRibbonUI for
			// onLoad and IRibbonControl for every other kind.
			Assert.All(callbacks, a => Assert.NotNull(typeof(Connect).GetMethod(a.Value,
				new[] { a.Name.LocalName == "onLoad" ? typeof(IRibbonUI) : typeof(IRibbonControl) })));
			Assert.True(c.GetRegistrationVisible(null));
		}

		[Fact]
		public void RussianFromToolbarIsSavedAndUsedByNextMessage()
		{
			Excel.Application app;
			Harness.Load(out app);
			string msg = null;
			Harness.CloseMessage(t => msg = t);
			Button(app, "Language", "Russian").Execute();

			// The confirmation still comes in English, the language in force when it is shown.
			Assert.Equal("The change of language has come into force", msg);
			Assert.Equal("ru", Saved("XmlCultureInfo")[0]);
			Assert.Equal("ru", Registry.CurrentUser.OpenSubKey(Harness.RegPath).GetValue("Language"));
			Harness.CloseMessage(t => msg = t);
			Button(app, "Advanced").Execute();
			// The following message, here about having no open files because Load opened none,
			// comes in Russian.
			Assert.Equal("У вас нет открытых файлов", msg);
		}

		[Fact]
		public void HelpStartsOneViewerOnTheTopic()
		{
			Excel.Application app;
			Connect c = Harness.Load(out app);
			string chm = Path.GetDirectoryName(typeof(Connect).Assembly.Location) + @"\acm.en.chm::/htmls_en";
			Button(app, "Help", "Contents ACM").Execute();
			// The add-in keeps the running help viewer in its process field.
			Process first = Harness.Field<Process>(c, "process");
			try
			{
				Assert.Equal(chm + "/intro.htm", first.StartInfo.Arguments);
				Assert.False(first.HasExited);
				int id = first.Id;
				Button(app, "Help", "License Agreement").Execute();
				Process second = Harness.Field<Process>(c, "process");
				// Opening another topic ends the first viewer, found by its id within five
				// seconds, and starts a new one.
				Assert.True(SpinWait.SpinUntil(() => !Process.GetProcesses().Any(p => p.Id == id), 5000));
				Assert.Equal(chm + "/license.htm", second.StartInfo.Arguments);
				Assert.False(second.HasExited);
			}
			finally
			{
				// The viewer left running is killed even when an assertion fails.
				Process p = Harness.Field<Process>(c, "process");
				if (!p.HasExited)
					p.Kill();
			}
		}

		[Fact]
		public void SettingsRoundTripLanguageAndBarPlace()
		{
			Excel.Application app;
			Connect c = Harness.Load(out app);
			UserSettings.Current.Culture = new CultureInfo("en-GB");
			CommandBar bar = Bar(app);
			bar.Top = 55;
			bar.Left = 66;
			bar.RowIndex = 3;
			bar.Position = MsoBarPosition.msoBarBottom;
			bar.Visible = false;
			Array custom = null;
			c.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref custom);
			// en-GB is saved as the neutral "en".
			Assert.Equal("en", Saved("XmlCultureInfo")[0]);

			// Clearing the cached settings makes the next Connect read them back from disk.
			typeof(UserSettings).GetField("_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			new Connect().OnConnection(app, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			// The saved "en" comes back as en-US.
			Assert.Equal("en-US", UserSettings.Current.Culture.Name);
			bar = Bar(app);
			Assert.Equal(new object[] { 55, 66, 3, MsoBarPosition.msoBarBottom, false },
				new object[] { bar.Top, bar.Left, bar.RowIndex, bar.Position, bar.Visible });
		}
	}
}
