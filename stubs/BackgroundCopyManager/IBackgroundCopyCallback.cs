// Replacement for the BITS interop interface IBackgroundCopyCallback: the owner's notifications.
namespace BackgroundCopyManager
{
	public interface IBackgroundCopyCallback
	{
		void JobTransferred(IBackgroundCopyJob pJob);
		void JobError(IBackgroundCopyJob pJob, IBackgroundCopyError pError);
		void JobModification(IBackgroundCopyJob pJob, uint dwReserved);
	}
}
