// Stand-in for DirectDraw's SurfaceDescription. A null PixelFormatStructure asks for the
// display's format.
namespace Microsoft.DirectX.DirectDraw
{
	public class SurfaceDescription
	{
		private SurfaceCaps mSurfaceCaps = new SurfaceCaps();

		public SurfaceCaps SurfaceCaps
		{
			get { return mSurfaceCaps; }
		}

		public int Width;
		public int Height;
		public int Pitch;
		public int RefreshRate;
		public PixelFormat PixelFormatStructure;
	}
}
