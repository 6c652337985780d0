// Replacement for the BITS interop interface IEnumBackgroundCopyJobs.
namespace BackgroundCopyManager
{
	public interface IEnumBackgroundCopyJobs
	{
		void Next(uint celt, out IBackgroundCopyJob rgelt, ref uint pceltFetched);
		void GetCount(out uint puCount);
	}
}
