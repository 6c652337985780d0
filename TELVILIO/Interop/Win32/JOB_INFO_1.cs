using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// A print job as EnumJobs gives it at level 1.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct JOB_INFO_1
	{
		public uint JobId;
		public string pPrinterName;
		public string pMachineName;
		public string pUserName;
		public string pDocument;
		public string pDatatype;
		public string pStatus;
		public uint Status;
		public uint Priority;
		public uint Position;
		public uint TotalPages;
		public uint PagesPrinted;
		public SYSTEMTIME Submitted;
	}
}
