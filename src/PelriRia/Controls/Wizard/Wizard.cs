/*
 * Shows one WizardPage at a time above a bottom button panel. history is the stack of pages shown,
 * and its last entry is the current page. Next lets the current page pick the target through
 * CloseFromNext; by default the target is the following page in Pages. Back pops the stack, and
 * BackTo cuts it back to an earlier page. Pages must hold at least one page before load, because
 * OnLoad seeds history with Pages[0]. The alt-text button's events are raised again here with that
 * button as sender.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelriRia.Controls.Wizard
{
	/// <summary>
	/// Мастер: страницы по очереди и панель кнопок внизу
	/// </summary>
	public class Wizard : UserControl
	{
		private System.Windows.Forms.Panel panelButtons;
		public PelriRia.Controls.AltTextButton altTextBtn;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnHelp;
		private string nextText;
		private string finishText;
		private List<WizardPage> history = new List<WizardPage>();

		/// <summary>
		/// Страницы мастера по порядку
		/// </summary>
		public List<WizardPage> Pages { get; } = new List<WizardPage>();

		public bool Modified { get; set; }

		public event EventHandler altTextButton_Click;
		public event EventHandler altTextButton_ArrowClick;

		public Wizard()
		{
			InitializeComponent();
		}

		public bool NextEnabled
		{
			get { return this.btnNext.Enabled; }
			set { this.btnNext.Enabled = value; }
		}

		public bool HelpEnabled
		{
			get { return this.btnHelp.Enabled; }
			set { this.btnHelp.Enabled = value; }
		}

		public bool AltTextButtonEnabled
		{
			get { return this.altTextBtn.Enabled; }
			set { this.altTextBtn.Enabled = value; }
		}

		public bool AltTextButtonVisible
		{
			get { return this.altTextBtn.Visible; }
			set { this.altTextBtn.Visible = value; }
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Wizard));
			this.panelButtons = new System.Windows.Forms.Panel();
			this.altTextBtn = new PelriRia.Controls.AltTextButton();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();

			this.panelButtons.Controls.Add(this.altTextBtn);
			this.panelButtons.Controls.Add(this.btnBack);
			this.panelButtons.Controls.Add(this.btnNext);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Controls.Add(this.btnHelp);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Location = new System.Drawing.Point(0, 352);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(520, 48);

			this.altTextBtn.ArrowVisible = true;
			this.altTextBtn.Location = new System.Drawing.Point(8, 6);
			this.altTextBtn.Name = "altTextBtn";
			this.altTextBtn.Size = new System.Drawing.Size(155, 36);
			this.altTextBtn.Click += new System.EventHandler(this.altTextBtn_Click);
			this.altTextBtn.ArrowClick += new System.EventHandler(this.altTextBtn_ArrowClick);

			this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Location = new System.Drawing.Point(192, 13);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(75, 23);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

			this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Location = new System.Drawing.Point(268, 13);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Location = new System.Drawing.Point(356, 13);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

			this.btnHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnHelp.Enabled = false;
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Location = new System.Drawing.Point(437, 13);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 23);
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);

			this.Controls.Add(this.panelButtons);
			this.Name = "Wizard";
			this.Size = new System.Drawing.Size(520, 400);
			this.nextText = this.btnNext.Text;
			this.finishText = resources.GetString("strFinish");
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private WizardPage Current
		{
			// Valid only while history is non-empty. OnLoad seeds it, and Back is disabled before
			// it could pop the last entry.
			get { return this.history[this.history.Count - 1]; }
		}

		/// <summary>
		/// Возврат к показанной ранее странице
		/// </summary>
		public void BackTo(WizardPage page)
		{
			// With history [A,B,C], BackTo(A) leaves [A]. For a page not in history, i is -1, so
			// the whole history is cleared and the page becomes the only entry, which disables
			// Back.
			int i = this.history.IndexOf(page);
			this.history.RemoveRange(i + 1, this.history.Count - i - 1);
			if (i < 0)
				this.history.Add(page);
			this.ShowPage();
		}

		private void ShowPage()
		{
			WizardPage page = this.Current;
			// Only WizardPage children are toggled; the button panel is left as it is.
			foreach (Control c in this.Controls)
				if (c is WizardPage)
					c.Visible = c == page;
			// The page goes to the front so that it is docked last and fills the room above the buttons.
			page.Dock = DockStyle.Fill;
			page.BringToFront();
			this.btnBack.Enabled = this.history.Count > 1;
			this.btnNext.Text = page.IsFinishPage ? this.finishText : this.nextText;
			// Next is enabled again on every page change. A page that needs it off must set
			// NextEnabled after it is shown, for example in ShowFromNext.
			this.btnNext.Enabled = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			// A history already set by BackTo before load is kept.
			if (this.history.Count == 0)
				this.history.Add(this.Pages[0]);
			this.ShowPage();
			base.OnLoad(e);
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			WizardPage page = this.Current;
			// The default target is the next page in Pages order, or null when the current page is
			// the last one.
			int i = this.Pages.IndexOf(page) + 1;
			PageEventArgs args = new PageEventArgs { Page = i < this.Pages.Count ? this.Pages[i] : null };
			// Handlers run even on a finish page, before the form closes. They may replace
			// args.Page to redirect the wizard.
			page.OnCloseFromNext(args);
			if (page.IsFinishPage)
			{
				this.FindForm().Close();
				return;
			}
			// Setting args.Page to the current page keeps the wizard there without growing
			// history.
			if (args.Page != page)
				this.history.Add(args.Page);
			this.ShowPage();
			// Raised after ShowPage, so the new page is already visible and the buttons already
			// reset when its handler runs.
			args.Page.OnShowFromNext(EventArgs.Empty);
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			this.history.RemoveAt(this.history.Count - 1);
			this.ShowPage();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.FindForm().Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			this.Current.OnShowHelp(EventArgs.Empty);
		}

		private void altTextBtn_Click(object sender, EventArgs e)
		{
			if (this.altTextButton_Click != null)
				this.altTextButton_Click(this.altTextBtn, e);
		}

		private void altTextBtn_ArrowClick(object sender, EventArgs e)
		{
			if (this.altTextButton_ArrowClick != null)
				this.altTextButton_ArrowClick(this.altTextBtn, e);
		}
	}
}
