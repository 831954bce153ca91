/*
 * Drives the licensing paths: the trial days shown in About, refused registration keys, cancelling
 * the start wizard when there is no licence, switching language inside it, and an expired trial.
 * TrialStarted backdates the trial start in the registry key that Harness.Load has just recreated,
 * so every test loads first and then sets the date. Judging by the tests, a start 10 days ago
 * leaves 20 days and a start 40 days ago has ended the trial.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using PelriRia.ConsolidationManager;
using PelriRia.ConsolidationManager.Forms;
using PelriRia.Licensing;
using PelriRia.TrialWizards;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ConsolidationManager.Tests
{
	public class LicenseTests : AddInTest
	{
		static void TrialStarted(int daysAgo)
		{
			// Stored as yyyy-MM-dd text, counted back from today.
			Registry.CurrentUser.CreateSubKey(Harness.RegPath).SetValue("TrialStart", DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd"));
		}

		[Fact]
		public void AboutShowsTrialDaysThenChecksLicence()
		{
			Excel.Application app;
			Harness.Load(out app);
			TrialStarted(10);
			string text = null;
			bool held = false;
			// Records the link text and the registered flag while the About form is open.
			Harness.Answer(f =>
			{
				if (!(f is CMAbout))
					return false;
				text = Harness.Field<LinkLabel>(f, "registrationAndLicense").Text;
				held = Connect.IsRegistered;
				return Harness.Click(f, "okButton");
			});
			Connect.IsRegistered = true;
			Button(app, "Help", "About").Execute();

			Assert.Equal("Trial period: 20 days left. How to register?", text);
			Assert.True(held);
			// Opening About rechecks the licence: the flag is true while it is shown, and false
			// once it closes, as no key is stored.
			Assert.False(Connect.IsRegistered);
		}

		[Fact]
		public void RegistrationRefusesWrongAndEmptyKeys()
		{
			Excel.Application app;
			Harness.Load(out app);
			List<string> msgs = new List<string>();
			Harness.Answer(f =>
			{
				if (!(f is MyRegistration))
					return false;
				foreach (string key in new[] { "ACM-1234-5678-9ABC", "" })
				{
					// Armed again before each OK, since OK shows a modal message and does not
					// return until it closes.
					Harness.CloseMessage(msgs.Add);
					Harness.Field<TextBox>(f, "nameTextBox").Text = "Ann Lee";
					Harness.Field<TextBox>(f, "keyTextBox").Text = key;
					Harness.Click(f, "okButton");
				}
				return Harness.Click(f, "cancelButton");
			});
			Button(app, "Help", "Register").Execute();

			string refused = "Enter your name and a valid registration key.";
			Assert.Equal(new[] { refused, refused }, msgs);
			Assert.Null(Registry.CurrentUser.OpenSubKey(Harness.RegPath).GetValue("Key"));
			Assert.False(Connect.IsRegistered);
			Assert.True(Button(app, "Help", "Register").Visible);
		}

		[Fact]
		public void NoLicenceStartWizardCancelGivesNull()
		{
			Excel.Application app;
			Harness.Load(out app);
			// Deletes the key after Load so there is no licence and no trial.
			Registry.CurrentUser.DeleteSubKeyTree(Harness.RegPath);
			bool shown = false;
			Harness.Answer(f => f is MyStartWizard && (shown = true) && Harness.Click(f, "cancelButton"));

			Assert.Null(Connect.GetLicense());
			Assert.True(shown);
			Assert.Null(MlLicenseManager.LoadLicense());
		}

		[Fact]
		public void LanguageSwitchReopensStartWizardInNewLanguage()
		{
			Excel.Application app;
			Harness.Load(out app);
			Registry.CurrentUser.DeleteSubKeyTree(Harness.RegPath);
			List<string> titles = new List<string>();
			Harness.Answer(f =>
			{
				if (!(f is MyStartWizard))
					return false;
				titles.Add(f.Text);
				if (titles.Count == 2)
					return Harness.Click(f, "cancelButton");
				Harness.Field<RadioButton>(f, "russianRadio").Checked = true;
				// Returning false keeps the handler armed for the wizard that reopens in Russian,
				// which is then cancelled.
				return !Harness.Click(f, "nextButton");
			});

			Assert.Null(Connect.GetLicense());
			Assert.Equal(new[] { "Welcome to Advanced Consolidation Manager", "Добро пожаловать в Advanced Consolidation Manager" }, titles);
			Assert.Equal("ru-RU", UserSettings.Current.Culture.Name);
		}

		[Fact]
		public void ExpiredTrialShowsEndWizardAndGivesNoLicence()
		{
			Excel.Application app;
			Harness.Load(out app);
			TrialStarted(40);
			int ends = 0;
			// ++ends > 0 is always true once the form matches, so the handler counts each end
			// wizard it cancels.
			Action answer = () => Harness.Answer(f => f is EndWizard && ++ends > 0 && Harness.Click(f, "cancelButton"));

			answer();
			Assert.Null(Connect.GetLicense());
			answer();
			Connect.IsRegistered = true;
			// CheckRegister also shows the end wizard, which makes two, yet the registered flag
			// stays true.
			Connect.CheckRegister();
			Assert.Equal(2, ends);
			Assert.True(Connect.IsRegistered);
		}
	}
}
