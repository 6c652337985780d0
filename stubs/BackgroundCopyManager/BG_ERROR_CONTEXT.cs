// Replacement for the BITS interop enum BG_ERROR_CONTEXT.
namespace BackgroundCopyManager
{
	public enum BG_ERROR_CONTEXT
	{
		BG_ERROR_CONTEXT_LOCAL_FILE,
		BG_ERROR_CONTEXT_REMOTE_FILE,
		BG_ERROR_CONTEXT_GENERAL_TRANSPORT
	}
}
