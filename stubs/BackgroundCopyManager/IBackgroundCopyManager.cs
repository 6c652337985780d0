// Replacement for the BITS interop interface IBackgroundCopyManager.
namespace BackgroundCopyManager
{
	public interface IBackgroundCopyManager
	{
		void CreateJob(string DisplayName, BG_JOB_TYPE Type, out GUID pJobId, out IBackgroundCopyJob ppJob);
		void GetJob(ref GUID jobID, out IBackgroundCopyJob ppJob);
		void EnumJobs(uint dwFlags, out IEnumBackgroundCopyJobs ppenum);
	}
}
