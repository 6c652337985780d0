using System;
using System.Runtime.InteropServices;
using TELVILIO.Interop.Win32;

namespace TELVILIO.Interop.Wrappers.Printing
{
	/// <summary>
	/// The jobs EnumJobs wrote into a buffer, copied out so the buffer can be freed at once.
	/// Level 1 jobs are held in _jobInfos1.
	/// </summary>
	public class JobInfos
	{
		public JOB_INFO_1[] _jobInfos1;

		public JobInfos(IntPtr pJobInfo, int count, int level)
		{
			if (level == 1)
			{
				_jobInfos1 = new JOB_INFO_1[count];
				int size = Marshal.SizeOf(typeof(JOB_INFO_1));
				for (int i = 0; i < count; i++)
				{
					_jobInfos1[i] = (JOB_INFO_1)Marshal.PtrToStructure(new IntPtr(pJobInfo.ToInt64() + (long)i * size), typeof(JOB_INFO_1));
				}
			}
		}
	}
}
