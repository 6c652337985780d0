/*
 * Singleton that wraps a PrinterMonitor for the printer named by PrinterName. The constructor
 * creates the monitor and subscribes to its job events only when that printer is installed;
 * otherwise _printerMonitor stays null, and the members that forward to it need the printer to be
 * installed. The JobAdded and JobDeleted handlers raise flags, and WaitForPrintJob polls the
 * deleted flag, so a caller can block until the spooler reports a job removed. Start must be
 * called for events to arrive. The port name is a file path, checked for a rooted path whose
 * directory exists.
 */
using System;
using System.IO;
using System.Drawing.Printing;
using System.Threading;
using System.Collections;
	
using TELVILIO.Interop.Wrappers.Printing;

namespace TELVILIO.Rendering
{
    public class VirtualPrinterMgr
	{
        #region members

        /// <summary>
        /// Set true by the JobAdded handler; this class never clears it.
        /// </summary>
        protected bool _jobAdded;
		/// <summary>
		/// Set true by the JobDeleted handler and cleared by WaitForPrintJob once seen.
		/// </summary>
		protected bool _jobDeleted;

        private Queue pendingJobs;
		private ArrayList completedJobs;

		/// <summary>
		/// Keeps Initialize from hooking the events twice.
		/// </summary>
		bool _initialized;
        PrinterMonitor _printerMonitor;

        #endregion

        public PrinterMonitor PrinterMonitor { get { return _printerMonitor; } }

		#region singleton

		/// <summary>
		/// Constructed at type initialization, which already queries the installed printers.
		/// </summary>
		private static VirtualPrinterMgr mSingle = new VirtualPrinterMgr();
		public static VirtualPrinterMgr pSingle { get { return mSingle;} }
		#endregion

	    #region printerconf
		public static string PrinterName
		{
			get{ return "Taceo Printer";}
		}
				
		public void Start()
		{
			// Starts the monitor so job events begin to arrive.
			_printerMonitor.Start();
		}

		public void Stop()
		{
			_printerMonitor.Stop();
		}


		public event TELVILIO.Interop.Wrappers.Printing.JobDeletedEventHandler JobDeleted
		{
			// Subscribers attach straight to the monitor, alongside this class's own JobDeleted
			// handler.
			add { _printerMonitor.JobDeleted += value; }
			remove { _printerMonitor.JobDeleted -= value; }
		}

		public void WaitForPrintJob()
        {
			// Polls every 100 ms with no timeout, so it blocks until a job is deleted.
			while (!_jobDeleted)
			{
				System.Threading.Thread.Sleep(100);
			}

			// Reset so the next call waits for a new deletion; several deletions during one wait
			// count as one.
			_jobDeleted = false;
		}

		public void ClearTempFiles()
		{
			try
			{
				// Deletes the file at the port path; any failure, such as a missing file, is
				// swallowed.
				File.Delete(PrinterPort);
			}
			catch (Exception)
			{
			}
		}
		
		public bool IsPrinterInstalled()
		{
			foreach(string printer in PrinterSettings.InstalledPrinters)
			{
				// Exact, case-sensitive name comparison.
				if(printer == PrinterName)
					return true;
			}
			return false;
		}
    
		public bool setPrinterPort(string newPort)
		{
			if(IsPrinterPortValid(newPort))
			{
				// Only a valid path replaces the monitor's port.
				_printerMonitor.PrinterPortName = newPort;
				return true;
			}
			return false;
		}

		public bool IsPrinterPortValid()
		{
			return IsPrinterPortValid(_printerMonitor.PrinterPortName);
		}

		public bool IsPrinterPortValid(string path)
		{
			if( path != null && path != string.Empty )
			{
				// A relative name such as "job.prn" is rejected here.
				if(Path.IsPathRooted(path) == true)
				{
					string directory = Path.GetDirectoryName(path);
					// For "C:\out\job.prn" this checks "C:\out"; a bare root gives a null
					// directory, which Directory.Exists reports as false.
					if(Directory.Exists(directory))
					{
						return true;
					}
				}
			}
			return false;
		}

		public string PrinterPort
		{
			get 
			{ 
				return _printerMonitor.PrinterPortName;
			}
		}
        #endregion

        #region constructor
        private VirtualPrinterMgr()		
		{
			pendingJobs = new Queue();
			completedJobs = new ArrayList();

			// Runs after the job collections exist.
			Initialize();
		}
        #endregion

        #region init
        void Initialize()
		{
			// This is so we can instantiate PrinterMgr in 
			// contexts where no printer is installed, makes 
			// XML tests not in need of a printer installed.
			if (!_initialized && IsPrinterInstalled())
			{
				// make a new, disabled, PrinterMonitor
				_printerMonitor = new PrinterMonitor(PrinterName);
						
				// hook up event sink
				_printerMonitor.JobAdded += new TELVILIO.Interop.Wrappers.Printing.JobAddedEventHandler(_printerMonitor_JobAdded);
				// Sets _jobDeleted, which WaitForPrintJob polls.
				_printerMonitor.JobDeleted += new TELVILIO.Interop.Wrappers.Printing.JobDeletedEventHandler(_printerMonitor_JobDeleted);
				_printerMonitor.JobDataWritten += new TELVILIO.Interop.Wrappers.Printing.JobDataWrittenEventHandler(_printerMonitor_JobDataWritten);
				_printerMonitor.JobSet += new TELVILIO.Interop.Wrappers.Printing.JobSetEventHandler(_printerMonitor_JobSet);
				_printerMonitor.JobUpdated += new TELVILIO.Interop.Wrappers.Printing.JobUpdatedEventHandler(_printerMonitor_JobUpdated);

				// Marks the hookup done so the handlers are not attached twice.
				_initialized = true;
			}
		}
        #endregion

        #region eventhandlers
        private void _printerMonitor_JobAdded( object sender, PrintJobEventArgs e)
        {
            _jobAdded = true;
        }

        private void _printerMonitor_JobDeleted( object sender, PrintJobEventArgs e)
        {
            _jobDeleted = true;
        }

        private void _printerMonitor_JobDataWritten( object sender, PrintJobEventArgs e)
        {
        }

        private void _printerMonitor_JobSet( object sender, PrintJobEventArgs e)
        {
        }

        private void _printerMonitor_JobUpdated( object sender, PrintJobEventArgs e)
        {
        }
        #endregion


    }
}
