/*
 * A base form for tab-based wizards. A TabControl inside pagePanel holds the pages, and Back and
 * Next move SelectedIndex one step at a time. Derived forms override OnNext to check input;
 * returning false keeps the current page. Next on the last tab sets WizardResult to Finished and
 * closes the form. Cancel closes through its DialogResult and leaves WizardResult at its default,
 * Cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.TabWizard
{
	public delegate void HelpRequestHandler(object sender, EventArgs e);

	public enum WizardState
	{
		Cancelled,
		Finished
	}

	/// <summary>
	/// Мастер: страницы tabControl по очереди
	/// </summary>
	public class TabWizardForm : Form
	{
		protected TabControl tabControl;
		protected Button backButton;
		protected Button nextButton;
		protected Button cancelButton;
		protected Button helpButton;
		private Panel pagePanel;

		public event HelpRequestHandler HelpClick;

		public WizardState WizardResult { get; protected set; }

		public TabWizardForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// "Далее"/"Готово"; false оставляет страницу
		/// </summary>
		protected virtual bool OnNext()
		{
			return true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Ярлыки и рамка вкладок уходят за край pagePanel
			Rectangle d = this.tabControl.DisplayRectangle;
			// The control is moved and enlarged so that its display area covers exactly the panel,
			// and the tab labels and border are clipped. For example, with a 497x313 panel and a
			// display area at (4,22) of 489x287, the bounds become (-4,-22,505,339).
			this.tabControl.SetBounds(-d.X, -d.Y, 2 * this.pagePanel.Width - d.Width, 2 * this.pagePanel.Height - d.Height);
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool last = this.tabControl.SelectedIndex == this.tabControl.TabCount - 1;
			this.backButton.Enabled = this.tabControl.SelectedIndex > 0;
			// The caption is re-read from resources on every move, so it shows Finish only on the
			// last tab.
			this.nextButton.Text = new ComponentResourceManager(typeof(TabWizardForm)).GetString(last ? "Finish" : "nextButton.Text");
		}

		private void backButton_Click(object sender, EventArgs e)
		{
			this.tabControl.SelectedIndex--;
			UpdateButtons();
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			// Checked before either moving or finishing, so a derived form can block both.
			if (!OnNext())
				return;
			if (this.tabControl.SelectedIndex < this.tabControl.TabCount - 1)
			{
				this.tabControl.SelectedIndex++;
				UpdateButtons();
				return;
			}
			this.WizardResult = WizardState.Finished;
			Close();
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			HelpClick?.Invoke(this, e);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TabWizardForm));
			this.pagePanel = new Panel();
			this.tabControl = new TabControl();
			this.backButton = new Button();
			this.nextButton = new Button();
			this.cancelButton = new Button();
			this.helpButton = new Button();
			this.SuspendLayout();
			this.pagePanel.Controls.Add(this.tabControl);
			this.pagePanel.Size = new Size(497, 313);
			this.tabControl.Size = new Size(497, 313);
			this.helpButton.Location = new Point(12, 326);
			resources.ApplyResources(this.helpButton, "helpButton");
			this.helpButton.Click += new EventHandler(this.helpButton_Click);
			this.backButton.Location = new Point(247, 326);
			resources.ApplyResources(this.backButton, "backButton");
			this.backButton.Click += new EventHandler(this.backButton_Click);
			this.nextButton.Location = new Point(322, 326);
			resources.ApplyResources(this.nextButton, "nextButton");
			this.nextButton.Click += new EventHandler(this.nextButton_Click);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(410, 326);
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.AcceptButton = this.nextButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(497, 360);
			this.Controls.Add(this.pagePanel);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.backButton);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
