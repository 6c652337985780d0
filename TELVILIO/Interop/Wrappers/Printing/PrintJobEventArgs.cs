/*
 * Event data pairing a print job's numeric id, fixed at construction, with its JobInfo.
 */
using System;

namespace TELVILIO.Interop.Wrappers.Printing
{
	public class PrintJobEventArgs : EventArgs
	{
		public readonly int JobID;
		private JobInfo _jobInfo;

		public PrintJobEventArgs(int jobID, JobInfo jobInfo)
		{
			JobID = jobID;
			_jobInfo = jobInfo;
		}

		public JobInfo JobInfo { get { return _jobInfo; } }
	}
}
