// Replacement for the BITS interop coclass BackgroundCopyManagerClass: one job queue for the
// process (the BITS service keeps one for the user), whose jobs copy their files on threads.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BackgroundCopyManager
{
	public class BackgroundCopyManagerClass : IBackgroundCopyManager
	{
		internal const int BG_E_NOT_FOUND = unchecked((int)0x80200001);

		private static List<BackgroundCopyJob> sJobs = new List<BackgroundCopyJob>();

		/// <summary>
		/// A job leaves the queue when it is completed or cancelled.
		/// </summary>
		internal static void Remove(BackgroundCopyJob job)
		{
			lock (sJobs)
			{
				sJobs.Remove(job);
			}
		}

		public void CreateJob(string DisplayName, BG_JOB_TYPE Type, out GUID pJobId, out IBackgroundCopyJob ppJob)
		{
			BackgroundCopyJob job = new BackgroundCopyJob(DisplayName);
			lock (sJobs)
			{
				sJobs.Add(job);
			}
			job.GetId(out pJobId);
			ppJob = job;
		}

		public void GetJob(ref GUID jobID, out IBackgroundCopyJob ppJob)
		{
			Guid id = new Guid((int)jobID.Data1, (short)jobID.Data2, (short)jobID.Data3, jobID.Data4);
			lock (sJobs)
			{
				foreach (BackgroundCopyJob job in sJobs)
				{
					if (job.Id == id)
					{
						ppJob = job;
						return;
					}
				}
			}
			throw new COMException("The requested job was not found.", BG_E_NOT_FOUND);
		}

		public void EnumJobs(uint dwFlags, out IEnumBackgroundCopyJobs ppenum)
		{
			lock (sJobs)
			{
				ppenum = new JobEnumerator(sJobs.ToArray());
			}
		}
	}
}
