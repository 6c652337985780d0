// Stand-in for DirectDraw's CurrentlyNotAvailableException (the stand-in's surfaces are never lost and its
// overlay is always there, so it raises none; the viewer catches them).
using Microsoft.DirectX;

namespace Microsoft.DirectX.DirectDraw
{
	public class CurrentlyNotAvailableException : DirectXException
	{
		public CurrentlyNotAvailableException() : base("The overlay is in use.") { }
	}
}
