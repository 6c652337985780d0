// Stand-in for DirectDraw's PixelFormat.
namespace Microsoft.DirectX.DirectDraw
{
	public class PixelFormat
	{
		public bool Rgb;
		public bool Yuv;
		public bool FourCcIsValid;
		public int FourCC;
		public int RgbBitCount;
		public int YuvBitCount;
		public int RBitMask;
		public int GBitMask;
		public int BBitMask;
	}
}
