// Stand-in for DirectDraw's Caps: what the stand-in's device does.
namespace Microsoft.DirectX.DirectDraw
{
	public class Caps
	{
		public bool NoHardware;
		public bool Overlay;
		public bool OverlayStretch;
		public bool ColorKeyCapable;
		public ColorKeyCaps ColorKeyCaps = new ColorKeyCaps();
		public int MaxVisibleOverlays;
	}
}
