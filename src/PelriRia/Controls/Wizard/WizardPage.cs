/*
 * Defines the page type that Wizard switches between, and the event data for a Next step. Wizard
 * calls the internal On* methods: CloseFromNext runs before leaving a page, and its handlers may
 * replace PageEventArgs.Page. ShowFromNext runs after the new page is shown, and ShowHelp runs for
 * the Help button.
 */
using System;
using System.Windows.Forms;

namespace PelriRia.Controls.Wizard
{
	public delegate void PageEventHandler(object sender, PageEventArgs e);

	/// <summary>
	/// Параметры перехода: страница, на которую перейдет мастер
	/// </summary>
	public class PageEventArgs : EventArgs
	{
		public WizardPage Page { get; set; }
	}

	/// <summary>
	/// Страница мастера
	/// </summary>
	public class WizardPage : Panel
	{
		public bool IsFinishPage { get; set; }

		public event PageEventHandler CloseFromNext;
		public event EventHandler ShowFromNext;
		public event EventHandler ShowHelp;

		internal void OnCloseFromNext(PageEventArgs e)
		{
			if (this.CloseFromNext != null)
				this.CloseFromNext(this, e);
		}

		internal void OnShowFromNext(EventArgs e)
		{
			if (this.ShowFromNext != null)
				this.ShowFromNext(this, e);
		}

		internal void OnShowHelp(EventArgs e)
		{
			if (this.ShowHelp != null)
				this.ShowHelp(this, e);
		}
	}
}
