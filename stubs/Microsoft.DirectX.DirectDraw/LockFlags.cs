// Stand-in for DirectDraw's LockFlags; callers pass none (0).
namespace Microsoft.DirectX.DirectDraw
{
	public enum LockFlags
	{
	}
}
