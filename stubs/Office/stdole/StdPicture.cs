// Stand-in for the OLE automation interop assembly (stdole.dll): a bitmap picture, made from a
// System.Drawing image.
using System.Drawing;

namespace stdole
{
	public class StdPicture : IPictureDisp
	{
		private Image mImage;

		public StdPicture(Image image)
		{
			mImage = image;
		}

		public Image Image
		{
			get { return mImage; }
		}
	}
}
