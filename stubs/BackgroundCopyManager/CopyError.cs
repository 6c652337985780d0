// Replacement for the BITS error object handed to IBackgroundCopyCallback.JobError.
namespace BackgroundCopyManager
{
	internal class CopyError : IBackgroundCopyError
	{
		private BG_ERROR_CONTEXT mContext;
		private int mCode;

		internal CopyError(BG_ERROR_CONTEXT context, int code)
		{
			mContext = context;
			mCode = code;
		}

		public void GetError(out BG_ERROR_CONTEXT pContext, out int pCode)
		{
			pContext = mContext;
			pCode = mCode;
		}
	}
}
