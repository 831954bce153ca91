/*
 * An About box. It fills the product label from the product attribute and version of the assembly
 * that defines the runtime type, so a derived dialog shows its own product. It also states the
 * license status read from MlLicenseManager. When the copy is unregistered, only the appended help
 * text is a link, and clicking it raises RegistrationHelpClick.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PelriRia.Licensing;

namespace PelriRia.Dialogs
{
	/// <summary>
	/// О программе: продукт и версия сборки наследника, лицензия
	/// </summary>
	public class About : Form
	{
		protected Button helpButton;
		protected PictureBox productPicture;
		protected LinkLabel registrationAndLicense;
		protected Label mlCopyRight;
		protected LinkLabel supportLink;
		private Label productLabel;
		private Button okButton;

		public event EventHandler RegistrationHelpClick;

		public About()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ComponentResourceManager resources = new ComponentResourceManager(typeof(About));
			Assembly assembly = GetType().Assembly;
			AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
			// The label text from resources serves as a format string: the product name is
			// argument 0 and the version is argument 1.
			this.productLabel.Text = string.Format(this.productLabel.Text, product.Product, assembly.GetName().Version);
			MlLicense license = MlLicenseManager.LoadLicense();
			bool registered = license != null && license.LicenseType == LicenseType.Registered;
			// Days of trial left, or -1 when no license is stored at all.
			int left = license == null ? -1 : MlLicenseManager.TrialPeriod - license.ActivityDays;
			string help = resources.GetString("RegistrationHelp");
			// With TrialPeriod 30: 12 activity days gives 18 and the Trial text, 40 gives -10 and
			// NotRegistered, and a start date in the future gives more than 30 and also
			// NotRegistered.
			string state = registered ? string.Format(resources.GetString("Registered"), license.UserName)
				: left < 0 || left > MlLicenseManager.TrialPeriod ? resources.GetString("NotRegistered")
				: string.Format(resources.GetString("Trial"), left);
			this.registrationAndLicense.Text = registered ? state : state + " " + help;
			this.registrationAndLicense.Links.Clear();
			// The link starts after the status text and its separating space, and covers exactly
			// the help text.
			if (!registered)
				this.registrationAndLicense.Links.Add(state.Length + 1, help.Length);
		}

		private void registrationAndLicense_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			RegistrationHelpClick?.Invoke(this, EventArgs.Empty);
		}

		private void supportLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The Tag set in resources holds the target passed to Process.Start.
			Process.Start((string)this.supportLink.Tag);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(About));
			this.productPicture = new PictureBox();
			this.productLabel = new Label();
			this.registrationAndLicense = new LinkLabel();
			this.mlCopyRight = new Label();
			this.supportLink = new LinkLabel();
			this.helpButton = new Button();
			this.okButton = new Button();
			this.SuspendLayout();
			this.productPicture.SizeMode = PictureBoxSizeMode.Zoom;
			this.productLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
			this.productLabel.Location = new Point(72, 12);
			this.productLabel.Size = new Size(316, 40);
			resources.ApplyResources(this.productLabel, "productLabel");
			this.registrationAndLicense.Location = new Point(72, 60);
			this.registrationAndLicense.Size = new Size(316, 40);
			this.registrationAndLicense.LinkClicked += new LinkLabelLinkClickedEventHandler(this.registrationAndLicense_LinkClicked);
			this.mlCopyRight.Location = new Point(72, 108);
			this.mlCopyRight.Size = new Size(316, 20);
			resources.ApplyResources(this.mlCopyRight, "mlCopyRight");
			this.supportLink.Location = new Point(72, 132);
			this.supportLink.Size = new Size(316, 20);
			resources.ApplyResources(this.supportLink, "supportLink");
			this.supportLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.supportLink_LinkClicked);
			this.helpButton.Location = new Point(12, 165);
			resources.ApplyResources(this.helpButton, "helpButton");
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(313, 165);
			this.okButton.Text = "OK";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.okButton;
			this.ClientSize = new Size(400, 200);
			this.Controls.Add(this.productPicture);
			this.Controls.Add(this.productLabel);
			this.Controls.Add(this.registrationAndLicense);
			this.Controls.Add(this.mlCopyRight);
			this.Controls.Add(this.supportLink);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
	}
}
