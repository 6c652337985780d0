/*
 * Declares the spooler calls for opening a printer, reading and changing its information, listing
 * and controlling jobs, and following job changes. The notification calls go in order: FindFirst
 * returns a waitable handle, FindNext reads the change word and the info buffer each time that
 * handle signals, and FindClose ends the watch. SetLastError lets callers read a failure through
 * Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Declarations for winspool.drv calls on printers, their jobs and change notifications.
	/// </summary>
	public class WinSpool
	{
		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool GetDefaultPrinter(StringBuilder pszBuffer, ref int pcchBuffer);

		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool SetDefaultPrinter(string pszPrinter);

		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

		[DllImport("winspool.drv", SetLastError=true)]
		public static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool EnumJobs(IntPtr hPrinter, uint FirstJob, uint NoJobs, uint Level, IntPtr pJob, uint cbBuf, ref uint pcbNeeded, ref uint pcReturned);

		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern int SetJob(IntPtr hPrinter, uint JobId, uint Level, IntPtr pJob, JobControl Command);

		/// <summary>
		/// GetInfo5 calls this first with no buffer to learn the size in pcbNeeded, then again with
		/// a buffer of that size.
		/// </summary>
		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool GetPrinter(IntPtr hPrinter, uint Level, IntPtr pPrinter, uint cbBuf, ref uint pcbNeeded);

		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool SetPrinter(IntPtr hPrinter, uint Level, IntPtr pPrinter, uint Command);

		[DllImport("winspool.drv", SetLastError=true)]
		public static extern IntPtr FindFirstPrinterChangeNotification(IntPtr hPrinter, uint fdwFlags, uint fdwOptions, ref PRINTER_NOTIFY_OPTIONS pPrinterNotifyOptions);

		/// <summary>
		/// Watch passes IntPtr.Zero for the options and treats a zero ppPrinterNotifyInfo as
		/// meaning there is no field data.
		/// </summary>
		[DllImport("winspool.drv", SetLastError=true)]
		public static extern bool FindNextPrinterChangeNotification(IntPtr hChange, out uint pdwChange, IntPtr pPrinterNotifyOptions, out IntPtr ppPrinterNotifyInfo);

		[DllImport("winspool.drv", SetLastError=true)]
		public static extern bool FindClosePrinterChangeNotification(IntPtr hChange);

		[DllImport("winspool.drv", SetLastError=true)]
		public static extern bool FreePrinterNotifyInfo(IntPtr pPrinterNotifyInfo);

		/// <summary>
		/// Change flags of FindFirstPrinterChangeNotification and of the change word it reports.
		/// </summary>
		public class Constants
		{
			public const uint PRINTER_CHANGE_ADD_JOB = 0x00000100;
			public const uint PRINTER_CHANGE_SET_JOB = 0x00000200;
			public const uint PRINTER_CHANGE_DELETE_JOB = 0x00000400;
			public const uint PRINTER_CHANGE_WRITE_JOB = 0x00000800;
			/// <summary>
			/// This flag covers the four single job bits above; Watch subscribes with it, and
			/// RaiseEvents tests each bit of the reported change word separately.
			/// </summary>
			public const uint PRINTER_CHANGE_JOB = 0x0000FF00;
		}
	}
}
