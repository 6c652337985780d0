// Stand-in for DirectDraw's OverlayFlags (values of DDOVER_*).
using System;

namespace Microsoft.DirectX.DirectDraw
{
	[Flags]
	public enum OverlayFlags
	{
		Hide = 0x200,
		KeyDestinationOverride = 0x800,
		Show = 0x4000
	}
}
