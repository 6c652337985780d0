// Stand-in for DirectDraw's DrawFlags; callers pass none (0).
namespace Microsoft.DirectX.DirectDraw
{
	public enum DrawFlags
	{
	}
}
