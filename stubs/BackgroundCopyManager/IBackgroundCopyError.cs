// Replacement for the BITS interop interface IBackgroundCopyError.
namespace BackgroundCopyManager
{
	public interface IBackgroundCopyError
	{
		void GetError(out BG_ERROR_CONTEXT pContext, out int pCode);
	}
}
