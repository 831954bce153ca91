/*
 * Paints a wizard page header docked to the top. The bold title is drawn at (12,10) and the
 * description wraps below it. An optional image is right-aligned 8 pixels from the edge and
 * centred vertically, and a dark rule runs along the bottom. Every setter invalidates, so changes
 * repaint at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls.Wizard
{
	/// <summary>
	/// Заголовок страницы мастера: название, описание и картинка справа
	/// </summary>
	public class Header : Control
	{
		private string title = "";
		private string description = "";
		private Image image;

		public Header()
		{
			this.BackColor = SystemColors.Window;
			this.Dock = DockStyle.Top;
			this.Size = new Size(400, 64);
			this.DoubleBuffered = true;
			// The layout depends on Width, so the whole control is repainted on resize.
			this.ResizeRedraw = true;
		}

		public string Title
		{
			get { return this.title; }
			set { this.title = value; this.Invalidate(); }
		}

		public string Description
		{
			get { return this.description; }
			set { this.description = value; this.Invalidate(); }
		}

		public Image Image
		{
			get { return this.image; }
			set { this.image = value; this.Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			int right = this.Width - 8;
			if (this.image != null)
			{
				// right becomes the image's left edge, and the description box stops 8 pixels
				// before it. With Width 400 and a 48-pixel image, right is 344 and the text spans
				// x 24 to 336.
				right -= this.image.Width;
				g.DrawImage(this.image, right, (this.Height - this.image.Height) / 2, this.image.Width, this.image.Height);
			}
			using (Font bold = new Font(this.Font, FontStyle.Bold))
				TextRenderer.DrawText(g, this.title, bold, new Point(12, 10), this.ForeColor);
			TextRenderer.DrawText(g, this.description, this.Font, new Rectangle(24, 28, right - 32, this.Height - 30),
				this.ForeColor, TextFormatFlags.WordBreak);
			g.DrawLine(SystemPens.ControlDark, 0, this.Height - 1, this.Width, this.Height - 1);
		}
	}
}
