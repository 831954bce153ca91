/*
 * A button that shows one of two captions, chosen by ActiveText. It can draw a drop-down arrow in
 * a 16-pixel strip on its right edge. A press that starts in that strip raises ArrowClick instead
 * of Click: the decision is recorded on mouse down and used up in OnClick, which Button raises
 * from inside OnMouseUp.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls
{
	/// <summary>
	/// Кнопка с двумя текстами и стрелкой для меню
	/// </summary>
	public class AltTextButton : Button
	{
		public enum ActiveTextEnum { Reg, About, Registration, Check }

		private const int ArrowWidth = 16;
		private string mainText = "";
		private string altText = "";
		private ActiveTextEnum activeText;
		private bool arrowVisible;
		private bool arrowPressed;

		/// <summary>
		/// Нажатие на стрелку
		/// </summary>
		public event EventHandler ArrowClick;

		public string MainText
		{
			get { return this.mainText; }
			set { this.mainText = value; this.UpdateText(); }
		}

		public string AltText
		{
			get { return this.altText; }
			set { this.altText = value; this.UpdateText(); }
		}

		public ActiveTextEnum ActiveText
		{
			get { return this.activeText; }
			set { this.activeText = value; this.UpdateText(); }
		}

		public bool ArrowVisible
		{
			get { return this.arrowVisible; }
			set
			{
				this.arrowVisible = value;
				// The right padding reserves the arrow strip, so the caption is laid out to its
				// left.
				this.Padding = new Padding(0, 0, value ? ArrowWidth : 0, 0);
				this.Invalidate();
			}
		}

		private void UpdateText()
		{
			// About and Check show altText; Reg and Registration show mainText.
			this.Text = this.activeText == ActiveTextEnum.About || this.activeText == ActiveTextEnum.Check
				? this.altText : this.mainText;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// For example, with Width 155 only presses at X of 139 or more count as arrow presses.
			// Nothing counts while the arrow is hidden.
			this.arrowPressed = this.arrowVisible && e.X >= this.Width - ArrowWidth;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Button raises Click from inside OnMouseUp.
			base.OnMouseUp(e);
			this.arrowPressed = false;
		}

		protected override void OnClick(EventArgs e)
		{
			bool arrow = this.arrowPressed;
			// Cleared before raising any event, so a later Click from the keyboard or PerformClick
			// is not taken for an arrow press.
			this.arrowPressed = false;
			if (!arrow)
				base.OnClick(e);
			else if (this.ArrowClick != null)
				this.ArrowClick(this, e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!this.arrowVisible)
				return;
			// x is the left edge of the arrow strip. The separator is drawn there, and a small
			// downward triangle is drawn around the vertical middle.
			int x = this.Width - ArrowWidth, y = this.Height / 2;
			e.Graphics.DrawLine(SystemPens.ControlDark, x, 5, x, this.Height - 6);
			using (Brush brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
				e.Graphics.FillPolygon(brush, new Point[] { new Point(x + 4, y - 2), new Point(x + 11, y - 2), new Point(x + 7, y + 2) });
		}
	}
}
