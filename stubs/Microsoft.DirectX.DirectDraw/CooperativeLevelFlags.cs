// Stand-in for DirectDraw's CooperativeLevelFlags.
namespace Microsoft.DirectX.DirectDraw
{
	public enum CooperativeLevelFlags
	{
		Normal = 8
	}
}
