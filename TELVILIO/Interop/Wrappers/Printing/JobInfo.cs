using System;

namespace TELVILIO.Interop.Wrappers.Printing
{
	/// <summary>
	/// What the spooler has told of one print job, field by field, as PrinterNotifyInfo gathers it.
	/// Modified is set by each notification that touches the job.
	/// </summary>
	public class JobInfo
	{
		public bool Modified;
		public string PrinterName;
		public string MachineName;
		public string PortName;
		public string UserName;
		public string NotifyName;
		public string DataType;
		public string PrintProcessor;
		public string Parameters;
		public string DriverName;
		public byte[] DevMode;
		public IntPtr Status;
		public string StatusString;
		public string Document;
		public uint Priority;
		public uint Position;
		public TELVILIO.Interop.Win32.SYSTEMTIME Submitted;
		public uint StartTime;
		public uint UntilTime;
		public uint Time;
		public uint TotalPages;
		public uint PagesPrinted;
		public uint TotalBytes;
		public uint BytesPrinted;
	}
}
