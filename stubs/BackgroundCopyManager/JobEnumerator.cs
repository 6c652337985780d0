// Replacement for the BITS job enumerator: a snapshot of the queue taken by EnumJobs.
namespace BackgroundCopyManager
{
	internal class JobEnumerator : IEnumBackgroundCopyJobs
	{
		private IBackgroundCopyJob[] mJobs;
		private int mNext;

		internal JobEnumerator(IBackgroundCopyJob[] jobs)
		{
			mJobs = jobs;
		}

		public void Next(uint celt, out IBackgroundCopyJob rgelt, ref uint pceltFetched)
		{
			rgelt = null;
			pceltFetched = 0;
			if (celt > 0 && mNext < mJobs.Length)
			{
				rgelt = mJobs[mNext++];
				pceltFetched = 1;
			}
		}

		public void GetCount(out uint puCount)
		{
			puCount = (uint)mJobs.Length;
		}
	}
}
