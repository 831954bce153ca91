using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.TabWizard
{
	/// <summary>
	/// Белая страница с картинкой слева
	/// </summary>
	public class InfoPage : Panel
	{
		private Image image;

		public InfoPage()
		{
			this.BackColor = Color.White;
		}

		public Image Image
		{
			get { return image; }
			set { image = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (image != null)
				e.Graphics.DrawImage(image, 0, 0, 164, Height);
		}
	}
}
