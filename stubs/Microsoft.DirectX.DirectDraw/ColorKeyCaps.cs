// Stand-in for DirectDraw's ColorKeyCaps.
namespace Microsoft.DirectX.DirectDraw
{
	public class ColorKeyCaps
	{
		public bool DestinationOverlayColorSpace;
		public bool DestinationDraw;
	}
}
