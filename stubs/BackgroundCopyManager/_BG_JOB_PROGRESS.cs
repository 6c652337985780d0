// Replacement for the BITS interop struct _BG_JOB_PROGRESS.
namespace BackgroundCopyManager
{
	public struct _BG_JOB_PROGRESS
	{
		public ulong BytesTotal;
		public ulong BytesTransferred;
		public uint FilesTotal;
		public uint FilesTransferred;
	}
}
