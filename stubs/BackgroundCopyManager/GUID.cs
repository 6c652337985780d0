// Replacement for the BITS interop struct GUID (the COM _GUID layout).
namespace BackgroundCopyManager
{
	public struct GUID
	{
		public uint Data1;
		public ushort Data2;
		public ushort Data3;
		public byte[] Data4;
	}
}
