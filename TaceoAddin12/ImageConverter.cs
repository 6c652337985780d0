using System;
using System.Drawing;

namespace TaceoAddin12
{
	/// <summary>
	/// Turns the add-in's bitmaps into the OLE pictures the ribbon shows.
	/// </summary>
	internal class ImageConverter
	{
		public static stdole.IPictureDisp ImageToPictureDisp(Bitmap image)
		{
			return new stdole.StdPicture(image);
		}
	}
}
