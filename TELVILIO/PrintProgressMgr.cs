/*
 * Tracks one print job for the whole program through an eagerly created singleton: printJobStarted
 * resets the page and cancel flag, printJobUpdated records each page, and printJobCompleted ends
 * the job. Each stage raises its own event under a lock on the instance. CancelPrintJob only marks
 * the job, and the cancel is reported when printJobCompleted runs, which then raises
 * printingCanceled instead of printingCompleted.
 */
using System;

namespace TELVILIO
{
	public class PrintProgressMgr
	{
		public delegate void PrintUpdatedEventHandler(PrintUpdatedEventArgs e);

		public class PrintUpdatedEventArgs : System.EventArgs
		{
			public int currentPage;

			private PrintUpdatedEventArgs() : base()
			{}

			public PrintUpdatedEventArgs(int page) : base()
			{
				currentPage = page;
			}
		}

		public bool CurrentlyPrinting = false;
		/// <summary>
		/// Either "Continue" or "Cancel"; printJobCompleted turns "Cancel" back to "Continue" while
		/// printJobStarted leaves it alone, so a cancel requested before a start still applies at
		/// the next completion.
		/// </summary>
		public string PrintStatus = "Continue";
		private int CurrentPage = 0;
		
		private bool _userCanceledPrintJob = false;

		private static PrintProgressMgr mSingle = new PrintProgressMgr();
		public static PrintProgressMgr pSingle
		{
			get{return mSingle;}
		}

		private PrintUpdatedEventHandler printingStartedHandler=null;
		private PrintUpdatedEventHandler printingUpdatedHandler=null;
		private PrintUpdatedEventHandler printingCompletedHandler=null;
		private PrintUpdatedEventHandler printingCanceledHandler=null;

		
		public event PrintUpdatedEventHandler printingStarted
		{
			add{printingStartedHandler = (PrintUpdatedEventHandler)Delegate.Combine(printingStartedHandler,value);}
			remove {printingStartedHandler = (PrintUpdatedEventHandler)Delegate.Remove(printingStartedHandler,value);}
		}
		public event PrintUpdatedEventHandler printingUpdated
		{
			add{printingUpdatedHandler = (PrintUpdatedEventHandler)Delegate.Combine(printingUpdatedHandler,value);}
			remove {printingUpdatedHandler = (PrintUpdatedEventHandler)Delegate.Remove(printingUpdatedHandler,value);}
		}
		public event PrintUpdatedEventHandler printingCompleted
		{
			add{printingCompletedHandler = (PrintUpdatedEventHandler)Delegate.Combine(printingCompletedHandler,value);}
			remove {printingCompletedHandler = (PrintUpdatedEventHandler)Delegate.Remove(printingCompletedHandler,value);}
		}
		public event PrintUpdatedEventHandler printingCanceled
		{
			add{printingCanceledHandler = (PrintUpdatedEventHandler)Delegate.Combine(printingCanceledHandler,value);}
			remove {printingCanceledHandler = (PrintUpdatedEventHandler)Delegate.Remove(printingCanceledHandler,value);}
		}

		public bool UserCanceledPrintJob
		{
			get
			{
				return _userCanceledPrintJob;
			}
			set
			{
				_userCanceledPrintJob = value;
			}
		}

		public void printJobStarted()
		{
			lock(this)
			{
				CurrentlyPrinting = true;
				CurrentPage = 0;
				UserCanceledPrintJob = false;

				if(printingStartedHandler != null) printingStartedHandler(new PrintUpdatedEventArgs(CurrentPage));
			}
		}

		public void printJobUpdated(int pageBeingPrinted)
		{
			lock(this)
			{
				CurrentPage = pageBeingPrinted;
				if(printingUpdatedHandler != null) printingUpdatedHandler(new PrintUpdatedEventArgs(CurrentPage));
				// Pumps pending window messages while the lock is held, so a UI handler such as
				// CancelPrintJob, which takes no lock, can run between pages.
				System.Windows.Forms.Application.DoEvents();			
			}
		}

		public void printJobCompleted()
		{
			lock(this)
			{
				if(PrintStatus == "Cancel")
				{
					PrintStatus = "Continue";
					CurrentlyPrinting = false;
					UserCanceledPrintJob = true;
					// Page -1 marks the end of the job; the completed branch passes the same
					// value.
					if(printingCanceledHandler != null) printingCanceledHandler(new PrintUpdatedEventArgs(-1));
				}
				else
				{
					CurrentlyPrinting = false;
					if(printingCompletedHandler != null) printingCompletedHandler(new PrintUpdatedEventArgs(-1));
				}
			}
		}

		public void CancelPrintJob()
		{
			System.Diagnostics.Debugger.Log(0,"","Executing click handler that cancels printing\r\n");
			// Nothing stops here; the status is only read later by printJobCompleted.
			PrintStatus = "Cancel";
			UserCanceledPrintJob = true;
		}

	}
}
