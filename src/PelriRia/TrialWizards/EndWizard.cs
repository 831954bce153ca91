/*
 * A single-page TabWizardForm with Back, Next and Help hidden, so it closes only through Cancel or
 * registration. The register button opens the Registration dialog. Only an OK result sets
 * WizardResult to Finished and closes this form; any other result leaves it open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Dialogs;
using PelriRia.TabWizard;

namespace PelriRia.TrialWizards
{
	/// <summary>
	/// Пробный период окончен: регистрация или закрытие
	/// </summary>
	public class EndWizard : TabWizardForm
	{
		private TabPage trialOverPage;
		private Label label1;
		private Button registerButton;

		public EndWizard()
		{
			InitializeComponent();
		}

		private void registerButton_Click(object sender, EventArgs e)
		{
			using (Registration registration = new Registration())
			{
				if (registration.ShowDialog(this) != DialogResult.OK)
					return;
			}
			this.WizardResult = WizardState.Finished;
			Close();
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EndWizard));
			this.trialOverPage = new TabPage();
			this.label1 = new Label();
			this.registerButton = new Button();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			this.tabControl.Controls.Add(this.trialOverPage);
			this.trialOverPage.Controls.Add(this.label1);
			this.trialOverPage.Controls.Add(this.registerButton);
			this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.label1.Location = new Point(20, 16);
			this.label1.Size = new Size(457, 80);
			resources.ApplyResources(this.label1, "label1");
			this.registerButton.Location = new Point(20, 104);
			this.registerButton.Size = new Size(140, 23);
			resources.ApplyResources(this.registerButton, "registerButton");
			this.registerButton.Click += new EventHandler(this.registerButton_Click);
			this.backButton.Visible = false;
			this.nextButton.Visible = false;
			this.helpButton.Visible = false;
			resources.ApplyResources(this.cancelButton, "cancelButton");
			resources.ApplyResources(this, "$this");
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
