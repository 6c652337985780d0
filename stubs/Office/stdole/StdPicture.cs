// Stand-in for the OLE automation interop assembly (stdole.dll): a bitmap picture, made from a
// System.Drawing image, that the host can draw.
using System.Drawing;

namespace stdole
{
	public class StdPicture : IPictureDisp
	{
		private const short PICTYPE_BITMAP = 1;
		private Image mImage;

		public StdPicture(Image image)
		{
			mImage = image;
		}

		public Image Image
		{
			get { return mImage; }
		}

		public short Type
		{
			get { return PICTYPE_BITMAP; }
		}

		public int Width
		{
			get { return (int)(mImage.Width * 2540 / mImage.HorizontalResolution); }
		}

		public int Height
		{
			get { return (int)(mImage.Height * 2540 / mImage.VerticalResolution); }
		}
	}
}
