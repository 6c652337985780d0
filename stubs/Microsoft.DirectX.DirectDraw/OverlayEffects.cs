// Stand-in for DirectDraw's OverlayEffects.
namespace Microsoft.DirectX.DirectDraw
{
	public class OverlayEffects
	{
		public ColorKey DestinationColorKey;
	}
}
