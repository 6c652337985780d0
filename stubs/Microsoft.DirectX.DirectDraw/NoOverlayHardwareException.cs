// Stand-in for DirectDraw's NoOverlayHardwareException (the stand-in's surfaces are never lost and its
// overlay is always there, so it raises none; the viewer catches them).
using Microsoft.DirectX;

namespace Microsoft.DirectX.DirectDraw
{
	public class NoOverlayHardwareException : DirectXException
	{
		public NoOverlayHardwareException() : base("There is no overlay hardware.") { }
	}
}
