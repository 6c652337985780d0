// Stand-in for DirectDraw's ColorKey: the range of colours a key matches.
namespace Microsoft.DirectX.DirectDraw
{
	public class ColorKey
	{
		public int ColorSpaceLowValue;
		public int ColorSpaceHighValue;
	}
}
