/*
 * Parses one printer change notification buffer. It reads the PRINTER_NOTIFY_INFO header and walks
 * the data entries that follow it. For each job entry it creates or updates a JobInfo in the
 * caller's hashtable, keyed by job id, marks it Modified and stores the one field that entry
 * carries. Once every value has been copied into managed memory, the buffer is released with
 * FreePrinterNotifyInfo, so p must not be used after the constructor returns. A failed release
 * throws Win32Exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using TELVILIO.Interop.Win32;

namespace TELVILIO.Interop.Wrappers.Printing
{
	/// <summary>
	/// Summary description for PrinterNotifyInfo.
	/// </summary>
	public class PrinterNotifyInfo
	{
		/// <summary>
		/// Constructor, calls <see cref="PtrToStructure"/> to get the notify info.
		/// </summary>
		/// <param name="p">Pointer the the PRINTER_NOTIFY_INFO structure.</param>
		/// <param name="printJobs">Print jobs hashtable.</param>
		public PrinterNotifyInfo(IntPtr p, Hashtable printJobs)
		{
			// The header is copied into the public info field, whose Count drives the loop below.
			info = (PRINTER_NOTIFY_INFO) Marshal.PtrToStructure(p, typeof(PRINTER_NOTIFY_INFO));

			// get array of structures out of pArray member
			IntPtr ptr = new IntPtr(p.ToInt64() + Marshal.SizeOf(typeof(PRINTER_NOTIFY_INFO)));
			// Entries are read as a contiguous array starting right after the header's marshalled
			// size, so entry i sits at p + header size + i × entry size.
			for (int i = 0; i < info.Count; i++)
			{
				PRINTER_NOTIFY_INFO_DATA myData = (PRINTER_NOTIFY_INFO_DATA)
					Marshal.PtrToStructure(ptr, typeof(PRINTER_NOTIFY_INFO_DATA));

				// Non-job entries, such as printer fields, are skipped, but the pointer still
				// advances past them at the end of the loop.
				if (myData.Type == TELVILIO.Interop.Win32.PRINTER_NOTIFY_TABLE.JOB)
				{
					// The first entry seen for a job id creates its JobInfo. Later entries, in
					// this packet or in later packets sharing the hashtable, update the same
					// object.
					if(!printJobs.Contains(myData.Id))
					{
						printJobs.Add(myData.Id, new JobInfo());
					}
					
					JobInfo ji = (JobInfo) printJobs[myData.Id];
					// Modified is set for every job entry, even when its field has no case below
					// and no value is stored.
					ji.Modified = true;
				
					// String fields are copied out of pBuf with PtrToStringAuto; numeric fields
					// take their value from cbBuf instead of a buffer. If the same field of a job
					// appears twice, the later entry wins.
					switch (myData.Field)
					{
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_PRINTER_NAME:
							ji.PrinterName = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_MACHINE_NAME:
							ji.MachineName = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_PORT_NAME:
							ji.PortName = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_USER_NAME:
							ji.UserName = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_NOTIFY_NAME:
							ji.NotifyName = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_DATATYPE:
							ji.DataType = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_PRINT_PROCESSOR:
							ji.PrintProcessor = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_PARAMETERS:
							ji.Parameters = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_DRIVER_NAME:
							ji.DriverName = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_DEVMODE:
							// Copied out of pBuf like the strings, as the buffer is freed below.
							ji.DevMode = new byte[myData.cbBuf];
							Marshal.Copy(new IntPtr(myData.pBuf), ji.DevMode, 0, (int) myData.cbBuf);
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_STATUS:
							// The status value is wrapped in an IntPtr built from cbBuf, not read
							// through pBuf.
							ji.Status = new IntPtr(myData.cbBuf);
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_STATUS_STRING:
							ji.StatusString = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_DOCUMENT:
							ji.Document = Marshal.PtrToStringAuto(new IntPtr(myData.pBuf));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_PRIORITY:
							ji.Priority = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_POSITION:
							ji.Position = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_SUBMITTED:
							// SubmittedSystemTime points to a SYSTEMTIME structure, copied out likewise
							ji.Submitted = (SYSTEMTIME) Marshal.PtrToStructure(new IntPtr(myData.pBuf), typeof(SYSTEMTIME));
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_START_TIME:
							ji.StartTime = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_UNTIL_TIME:
							ji.UntilTime = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_TIME:
							ji.Time = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_TOTAL_PAGES:
							ji.TotalPages = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_PAGES_PRINTED:
							ji.PagesPrinted = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_TOTAL_BYTES:
							ji.TotalBytes = myData.cbBuf;
							break;
						case PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_BYTES_PRINTED:
							ji.BytesPrinted = myData.cbBuf;
							break;
					}
				}

				ptr = new IntPtr(ptr.ToInt64() + Marshal.SizeOf(typeof(PRINTER_NOTIFY_INFO_DATA)));
			}

			// Released only after the loop, because every string, DEVMODE and SYSTEMTIME value
			// above points into this buffer.
			if (!WinSpool.FreePrinterNotifyInfo(p))
			{
				// error freeing PRINTER_NOTIFY_INFO structure allocated in the
				// dll
				throw new System.ComponentModel.Win32Exception(
					Marshal.GetLastWin32Error(), "FreePrinterNotifyInfo failed.");
			}
		}
		/// <summary>
		/// Notification packet information.
		/// </summary>
		public PRINTER_NOTIFY_INFO info;
	}
}
