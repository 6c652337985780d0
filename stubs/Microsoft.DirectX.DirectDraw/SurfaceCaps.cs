// Stand-in for DirectDraw's SurfaceCaps: what kind of surface is asked for.
namespace Microsoft.DirectX.DirectDraw
{
	public class SurfaceCaps
	{
		public bool PrimarySurface;
		public bool Overlay;
		public bool VideoMemory;
		public bool LocalVideoMemory;
		public bool SystemMemory;
	}
}
