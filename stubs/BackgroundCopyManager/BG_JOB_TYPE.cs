// Replacement for the BITS interop enum BG_JOB_TYPE; only downloads are carried out.
namespace BackgroundCopyManager
{
	public enum BG_JOB_TYPE
	{
		BG_JOB_TYPE_DOWNLOAD
	}
}
