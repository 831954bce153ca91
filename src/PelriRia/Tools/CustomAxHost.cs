/*
 * Exposes AxHost's protected image-to-OLE-picture conversion as a static method. The private
 * constructor keeps the class from being instantiated.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelriRia.Tools
{
	/// <summary>
	/// Картинки для ленты
	/// </summary>
	public class CustomAxHost : AxHost
	{
		private CustomAxHost() : base(null)
		{
		}

		public static stdole.IPictureDisp GetIPictureDispFromImage(Image image)
		{
			return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
		}
	}
}
