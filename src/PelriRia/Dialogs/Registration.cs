/*
 * A dialog that asks for a user name and key. OK closes it with DialogResult.OK only when the
 * trimmed name is non-empty and Register accepts the key, which also stores both values. Otherwise
 * a warning appears and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Licensing;

namespace PelriRia.Dialogs
{
	/// <summary>
	/// Регистрация: сохраняет только верный ключ
	/// </summary>
	public class Registration : Form
	{
		private Label nameLabel;
		private TextBox nameTextBox;
		private Label keyLabel;
		private TextBox keyTextBox;
		private Button helpButton;
		private Button okButton;
		private Button cancelButton;

		public event EventHandler HelpClick;

		public Registration()
		{
			InitializeComponent();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The name is trimmed before saving, but the key is passed as typed. CheckKey trims it
			// for hashing, yet Register stores the untrimmed text.
			if (this.nameTextBox.Text.Trim().Length > 0 && MlLicenseManager.Register(this.nameTextBox.Text.Trim(), this.keyTextBox.Text))
				this.DialogResult = DialogResult.OK;
			else
				MessageBox.Show(new ComponentResourceManager(typeof(Registration)).GetString("InvalidKey"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			HelpClick?.Invoke(this, e);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Registration));
			this.nameLabel = new Label();
			this.nameTextBox = new TextBox();
			this.keyLabel = new Label();
			this.keyTextBox = new TextBox();
			this.helpButton = new Button();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			this.nameLabel.Location = new Point(12, 28);
			this.nameLabel.Size = new Size(86, 20);
			resources.ApplyResources(this.nameLabel, "nameLabel");
			this.nameTextBox.Location = new Point(100, 25);
			this.nameTextBox.Size = new Size(260, 20);
			this.keyLabel.Location = new Point(12, 68);
			this.keyLabel.Size = new Size(86, 20);
			resources.ApplyResources(this.keyLabel, "keyLabel");
			this.keyTextBox.Location = new Point(100, 65);
			this.keyTextBox.Size = new Size(260, 20);
			this.helpButton.Location = new Point(12, 155);
			resources.ApplyResources(this.helpButton, "helpButton");
			this.helpButton.Click += new EventHandler(this.helpButton_Click);
			this.okButton.Location = new Point(204, 155);
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(285, 155);
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(372, 190);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.keyLabel);
			this.Controls.Add(this.keyTextBox);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
	}
}
