// Stand-in for DirectDraw's SurfaceLostException (the stand-in's surfaces are never lost and its
// overlay is always there, so it raises none; the viewer catches them).
using Microsoft.DirectX;

namespace Microsoft.DirectX.DirectDraw
{
	public class SurfaceLostException : DirectXException
	{
		public SurfaceLostException() : base("The surface memory was lost.") { }
	}
}
