/*
 * Shows a four-page first-run wizard (language, program, trial and closing pages) built in
 * InitializeComponent, whose texts come from the form's resources. The language radios start from
 * the thread's UI culture. OnNext compares the choice with that culture; on a change it sets the
 * new culture and closes the form instead of advancing. OnNext on the closing page calls
 * MlLicenseManager.StartTrial.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PelriRia.Controls.Wizard;
using PelriRia.Licensing;
using PelriRia.TabWizard;

namespace PelriRia.TrialWizards
{
	/// <summary>
	/// Мастер первого запуска; "Готово" начинает пробный период
	/// </summary>
	public class StartWizard : TabWizardForm
	{
		protected TabPage selectLangPage;
		protected TabPage programInfoPage;
		protected TabPage trialInfoPage;
		protected TabPage completingPage;
		protected InfoPage infoPage1;
		protected InfoPage infoPage2;
		protected InfoPage infoPage3;
		protected Panel panel2;
		protected Panel panel3;
		protected Panel panel4;
		protected Label label2;
		protected Label label5;
		protected Label label6;
		protected LinkLabel supportLink;
		private Label label1;
		private Label label3;
		private Label label4;
		private RadioButton englishRadio;
		private RadioButton russianRadio;

		// Мастер закрыт, чтобы открыться на новом языке
		public bool languageChanged;

		public StartWizard()
		{
			InitializeComponent();
			// label5's resource text is used as a format string filled with the trial period, so
			// this must run after InitializeComponent has applied the resources.
			this.label5.Text = string.Format(this.label5.Text, MlLicenseManager.TrialPeriod);
			this.russianRadio.Checked = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru";
			this.englishRadio.Checked = !this.russianRadio.Checked;
		}

		protected override bool OnNext()
		{
			if (this.tabControl.SelectedTab == this.selectLangPage)
			{
				if (this.russianRadio.Checked == (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru"))
					return true;
				// Resources are applied only when a form is built, so this form keeps its old
				// texts; that is why it closes instead of going on.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(this.russianRadio.Checked ? "ru-RU" : "en-US");
				this.languageChanged = true;
				Close();
				// False keeps the wizard on the language page while the form closes.
				return false;
			}
			if (this.tabControl.SelectedTab == this.completingPage)
				MlLicenseManager.StartTrial();
			return true;
		}

		private void supportLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start((string)this.supportLink.Tag);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StartWizard));
			Font titleFont = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.selectLangPage = new TabPage();
			this.programInfoPage = new TabPage();
			this.trialInfoPage = new TabPage();
			this.completingPage = new TabPage();
			this.infoPage1 = new InfoPage();
			this.infoPage2 = new InfoPage();
			this.infoPage3 = new InfoPage();
			this.panel2 = new Panel();
			this.panel3 = new Panel();
			this.panel4 = new Panel();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.englishRadio = new RadioButton();
			this.russianRadio = new RadioButton();
			this.supportLink = new LinkLabel();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			this.tabControl.Controls.Add(this.selectLangPage);
			this.tabControl.Controls.Add(this.programInfoPage);
			this.tabControl.Controls.Add(this.trialInfoPage);
			this.tabControl.Controls.Add(this.completingPage);
			this.selectLangPage.Controls.Add(this.infoPage1);
			this.programInfoPage.Controls.Add(this.infoPage2);
			this.trialInfoPage.Controls.Add(this.panel3);
			this.completingPage.Controls.Add(this.infoPage3);
			this.infoPage1.Controls.Add(this.label1);
			this.infoPage1.Controls.Add(this.label6);
			this.infoPage1.Controls.Add(this.englishRadio);
			this.infoPage1.Controls.Add(this.russianRadio);
			this.infoPage1.Dock = DockStyle.Fill;
			this.label1.Font = titleFont;
			this.label1.Location = new Point(176, 16);
			this.label1.Size = new Size(305, 44);
			resources.ApplyResources(this.label1, "label1");
			this.label6.Location = new Point(176, 68);
			this.label6.Size = new Size(305, 56);
			resources.ApplyResources(this.label6, "label6");
			this.englishRadio.Location = new Point(196, 130);
			this.englishRadio.AutoSize = true;
			this.englishRadio.Text = "English";
			this.russianRadio.Location = new Point(196, 156);
			this.russianRadio.AutoSize = true;
			this.russianRadio.Text = "Русский";
			this.infoPage2.Controls.Add(this.panel2);
			this.infoPage2.Dock = DockStyle.Fill;
			this.panel2.Controls.Add(this.label3);
			this.panel2.Location = new Point(176, 16);
			this.panel2.Size = new Size(305, 285);
			this.label3.Font = titleFont;
			this.label3.Size = new Size(305, 44);
			resources.ApplyResources(this.label3, "label3");
			this.panel3.Controls.Add(this.label2);
			this.panel3.Controls.Add(this.label5);
			this.panel3.Dock = DockStyle.Fill;
			this.label2.Font = titleFont;
			this.label2.Location = new Point(20, 16);
			this.label2.Size = new Size(457, 28);
			resources.ApplyResources(this.label2, "label2");
			this.label5.Location = new Point(20, 52);
			this.label5.Size = new Size(457, 40);
			resources.ApplyResources(this.label5, "label5");
			this.infoPage3.Controls.Add(this.panel4);
			this.infoPage3.Dock = DockStyle.Fill;
			this.panel4.Controls.Add(this.label4);
			this.panel4.Controls.Add(this.supportLink);
			this.panel4.Location = new Point(176, 16);
			this.panel4.Size = new Size(305, 285);
			this.label4.Font = titleFont;
			this.label4.Size = new Size(305, 60);
			resources.ApplyResources(this.label4, "label4");
			this.supportLink.Location = new Point(0, 262);
			this.supportLink.Size = new Size(305, 20);
			resources.ApplyResources(this.supportLink, "supportLink");
			this.supportLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.supportLink_LinkClicked);
			resources.ApplyResources(this, "$this");
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
