// Stand-in for DirectDraw's LockedData: the surface's memory, row after row, Pitch bytes a row.
using System.IO;

namespace Microsoft.DirectX.DirectDraw
{
	public class LockedData
	{
		public Stream Data;
		public int Width;
		public int Height;
		public int Pitch;
	}
}
