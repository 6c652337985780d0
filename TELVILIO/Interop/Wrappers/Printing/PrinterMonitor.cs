using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using TELVILIO.Interop.Win32;

namespace TELVILIO.Interop.Wrappers.Printing
{
	/// <summary>
	/// Watches the jobs of one printer through the spooler's change notifications, on a thread of
	/// its own between Start and Stop, and raises an event for each kind of change to a job.
	/// </summary>
	public class PrinterMonitor
	{
		public event JobAddedEventHandler JobAdded;
		public event JobDeletedEventHandler JobDeleted;
		public event JobDataWrittenEventHandler JobDataWritten;
		public event JobSetEventHandler JobSet;
		public event JobUpdatedEventHandler JobUpdated;

		private string mPrinterName;
		private Thread mThread;
		private volatile bool mStop;
		private Hashtable mJobs = new Hashtable();

		public PrinterMonitor(string printerName)
		{
			mPrinterName = printerName;
		}

		/// <summary>
		/// The port the printer writes to; for the virtual printer, the path of its output file.
		/// </summary>
		public string PrinterPortName
		{
			get
			{
				IntPtr hPrinter = Open();
				try
				{
					return GetInfo5(hPrinter).pPortName;
				}
				finally
				{
					WinSpool.ClosePrinter(hPrinter);
				}
			}
			set
			{
				IntPtr hPrinter = Open();
				try
				{
					PRINTER_INFO_5 info = GetInfo5(hPrinter);
					info.pPortName = value;
					IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PRINTER_INFO_5)));
					Marshal.StructureToPtr(info, pInfo, false);
					bool ok = WinSpool.SetPrinter(hPrinter, 5, pInfo, 0);
					int err = Marshal.GetLastWin32Error();
					Marshal.DestroyStructure(pInfo, typeof(PRINTER_INFO_5));
					Marshal.FreeHGlobal(pInfo);
					if (!ok)
					{
						throw new Win32Exception(err, "SetPrinter failed.");
					}
				}
				finally
				{
					WinSpool.ClosePrinter(hPrinter);
				}
			}
		}

		public void Start()
		{
			if (mThread != null)
			{
				return;
			}
			mStop = false;
			mThread = new Thread(new ThreadStart(Watch));
			mThread.IsBackground = true;
			mThread.Start();
		}

		public void Stop()
		{
			if (mThread == null)
			{
				return;
			}
			mStop = true;
			mThread.Join();
			mThread = null;
		}

		private IntPtr Open()
		{
			IntPtr hPrinter;
			if (!WinSpool.OpenPrinter(mPrinterName, out hPrinter, IntPtr.Zero))
			{
				throw new Win32Exception(Marshal.GetLastWin32Error(), "OpenPrinter failed.");
			}
			return hPrinter;
		}

		/// <summary>
		/// The printer's level 5 information, copied out of the spooler's buffer.
		/// </summary>
		private static PRINTER_INFO_5 GetInfo5(IntPtr hPrinter)
		{
			uint needed = 0;
			WinSpool.GetPrinter(hPrinter, 5, IntPtr.Zero, 0, ref needed);
			IntPtr buffer = Marshal.AllocHGlobal((int)needed);
			try
			{
				if (!WinSpool.GetPrinter(hPrinter, 5, buffer, needed, ref needed))
				{
					throw new Win32Exception(Marshal.GetLastWin32Error(), "GetPrinter failed.");
				}
				return (PRINTER_INFO_5)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_5));
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
		}

		/// <summary>
		/// Asks for every job field, waits for changes half a second at a time so Stop is seen,
		/// and hands each notification to PrinterNotifyInfo, which updates the job table.
		/// </summary>
		private void Watch()
		{
			IntPtr hPrinter = Open();
			short[] fields = new short[PRINTER_NOTIFY_JOB_INFO.PRINTER_NOTIFY_FIELD_BYTES_PRINTED + 1];
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i] = (short)i;
			}
			IntPtr pFields = Marshal.AllocHGlobal(fields.Length * 2);
			Marshal.Copy(fields, 0, pFields, fields.Length);
			PRINTER_NOTIFY_OPTIONS_TYPE type = new PRINTER_NOTIFY_OPTIONS_TYPE();
			type.Type = PRINTER_NOTIFY_TABLE.JOB;
			type.Count = (uint)fields.Length;
			type.pFields = pFields;
			IntPtr pTypes = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PRINTER_NOTIFY_OPTIONS_TYPE)));
			Marshal.StructureToPtr(type, pTypes, false);
			PRINTER_NOTIFY_OPTIONS options = new PRINTER_NOTIFY_OPTIONS();
			options.Version = 2;
			options.Count = 1;
			options.pTypes = pTypes;

			IntPtr hChange = WinSpool.FindFirstPrinterChangeNotification(hPrinter, WinSpool.Constants.PRINTER_CHANGE_JOB, 0, ref options);
			try
			{
				while (!mStop)
				{
					if (WinBase.WaitForSingleObject(hChange, 500) != WinNT.Constants.STATUS_WAIT_0)
					{
						continue;
					}
					uint change;
					IntPtr pInfo;
					WinSpool.FindNextPrinterChangeNotification(hChange, out change, IntPtr.Zero, out pInfo);
					if (pInfo != IntPtr.Zero)
					{
						new PrinterNotifyInfo(pInfo, mJobs);
					}
					RaiseEvents(change);
				}
			}
			finally
			{
				WinSpool.FindClosePrinterChangeNotification(hChange);
				WinSpool.ClosePrinter(hPrinter);
				Marshal.FreeHGlobal(pTypes);
				Marshal.FreeHGlobal(pFields);
			}
		}

		/// <summary>
		/// Each job the notification touched gets the events its change flags name; a deleted job
		/// leaves the table.
		/// </summary>
		private void RaiseEvents(uint change)
		{
			ArrayList ids = new ArrayList(mJobs.Keys);
			foreach (uint id in ids)
			{
				JobInfo ji = (JobInfo)mJobs[id];
				if (!ji.Modified)
				{
					continue;
				}
				ji.Modified = false;
				PrintJobEventArgs e = new PrintJobEventArgs((int)id, ji);
				if ((change & WinSpool.Constants.PRINTER_CHANGE_ADD_JOB) != 0 && JobAdded != null)
					JobAdded(this, e);
				if ((change & WinSpool.Constants.PRINTER_CHANGE_SET_JOB) != 0 && JobSet != null)
					JobSet(this, e);
				if ((change & WinSpool.Constants.PRINTER_CHANGE_WRITE_JOB) != 0 && JobDataWritten != null)
					JobDataWritten(this, e);
				if (JobUpdated != null)
					JobUpdated(this, e);
				if ((change & WinSpool.Constants.PRINTER_CHANGE_DELETE_JOB) != 0)
				{
					mJobs.Remove(id);
					if (JobDeleted != null)
						JobDeleted(this, e);
				}
			}
		}
	}
}
