/*
 * A white panel that fills its parent and draws its Image at natural size in the top-left corner.
 * It repaints whenever the image is replaced.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Controls.Wizard
{
	/// <summary>
	/// Белая панель с картинкой слева
	/// </summary>
	public class InfoContainer : Panel
	{
		private Image image;

		public InfoContainer()
		{
			this.BackColor = Color.White;
			this.Dock = DockStyle.Fill;
		}

		public Image Image
		{
			get { return this.image; }
			set { this.image = value; this.Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.image != null)
				e.Graphics.DrawImage(this.image, 0, 0, this.image.Width, this.image.Height);
		}
	}
}
