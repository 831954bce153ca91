/*
 * Shows a centred dialog with a progress bar and a Cancel button, and no control box. Cancel
 * doesn't close it: the button only sets bCancel, and prgMain is public so the running code can
 * move it.
 */
using System;
using System.Windows.Forms;

namespace PelriRia.ConsolidationManager
{
	/// <summary>
	/// Окно хода консолидации с кнопкой отмены
	/// </summary>
	public class ProgressDlg : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.ProgressBar prgMain;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Признак отмены, его проверяют методы консолидации
		/// </summary>
		public bool bCancel = false;

		public ProgressDlg()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDlg));
			this.prgMain = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			resources.ApplyResources(this.prgMain, "prgMain");
			this.prgMain.Name = "prgMain";

			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.prgMain);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ControlBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Name = "ProgressDlg";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.bCancel = true;
		}
	}
}
