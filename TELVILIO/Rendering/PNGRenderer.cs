using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVILIO.Sockets;
using TELVILIO.Interop.Win32;
using TELVILIO.Interop.Wrappers.Printing;


namespace TELVILIO.Rendering
{

	// renders a file to PNG images by printing it to the virtual printer
	public class PNGRenderer
	{

		// wait 30 seconds
		int WAITENDPROCESSTIMEOUT = 30000;

		#region "Events"

		/// <summary>
		/// Backing delegates for the static events; being static, every PNGRenderer instance raises
		/// to the same subscribers.
		/// </summary>
		private static PageCompleteEventHandler PageRenderedEvent;
		private static PrintStartedEventHandler PrintStartedEvent;
		private static PrintCompleteEventHandler PrintCompleteEvent;

		public static event PageCompleteEventHandler PageRendered
		{
			// Synchronized on a static accessor locks on the type, so adds and removes from
			// different threads do not lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
			{
				PageRenderedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
			{
				PageRenderedEvent -= value;
			}
		}

		public static event PrintStartedEventHandler PrintStarted
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
			{
				PrintStartedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
			{
				PrintStartedEvent -= value;
			}
		}
		
		public static event PrintCompleteEventHandler PrintComplete
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
			{
				PrintCompleteEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
			{
				PrintCompleteEvent -= value;
			}
		}

		#endregion

		/// <summary>
		/// Paths of the temporary PNG files, one per page, in the order the socket server delivered
		/// them; the caller owns and must delete them.
		/// </summary>
		System.Collections.ArrayList Images;
		string sourceFile;

		/// <summary>
		/// Set once a cancel has been sent to the driver, either by the user or by an error; Render
		/// turns it into RenderCanceledException.
		/// </summary>
		bool bSentCancelToDriver = false;

		TELVILIO.Sockets.SocketServer server = null;
		
		Microsoft.Office.Interop.Word.Application ObjWord;
		bool excelIsRunning_;
		/// <summary>
		/// Error captured on the print thread, rethrown by Render on the calling thread after the
		/// wait loop.
		/// </summary>
		System.Exception mEx;

		Excel.Application ObjExcel;
		string savedDefaultPrinter;
		bool bUnrenderableFile;

		/// <summary>
		/// Set by the first page event; lets WaitForFirstPage stop waiting.
		/// </summary>
		bool bGotAPageAnyPage;


		/// <summary>
		/// Extensions treated as web content and printed through Word; matched by suffix in
		/// WebFileType.
		/// </summary>
		protected static string[] mWebPrintJobExt = ZalraRio.Blather.StringArray("ConfigWebPrintJobExt");


		public PNGRenderer()
		{
		}


		/// <summary>
		/// Prints the file through the virtual printer and returns the PNG temp file paths. Throws
		/// if the printer is missing, the file has no Print verb, printing raised an error or the
		/// user canceled. Blocks the caller for up to ten minutes while pumping the message queue.
		/// </summary>
		public ArrayList Render(string filename)
		{
			BeginProgress();

			VirtualPrinterMgr vpm = VirtualPrinterMgr.pSingle;

			// check to make sure the virtual printer is installed
			// if the printer is not found throw an error
			if(!vpm.IsPrinterInstalled())
			{
				throw new VirtualPrinterNotFoundException("The virtual printer \"" + VirtualPrinterMgr.PrinterName + "\" can not be found.");
			}

			// allocate new arrayslist to hold our images
			Images = new ArrayList();

			// create a new socket server object
			server = new TELVILIO.Sockets.SocketServer (10);
			// register our render callbacks with the renderer
			// -Page event will register the progress of the print to the total page count
			server.Page += new PageEventHandler(UpdateProgress);
			// read PNG bytes and add to array
			server.Picture += new PictureEventHandler(PageComplete);
			// report that we have an event coming in (used for determining hang states)
			server.ReportEvent(SocketServer.eAppEvents.Import);

			// begin printing
			// update progress
			// read images form picture callback
			Print(filename);

			// Only PrintStandardDoc sets this, when the file has no Print verb; nothing was
			// printed, so the server must be told to stop before throwing or it would keep waiting
			// for data.
			if(bUnrenderableFile)
			{
				// we are no longer expecting data to emit, notify the 
				// printer driver to quit trying to capture anything (we
				// haven't started a rendering cycle so the driver is waiting
				// for us to print
				server.NotifyPrintingStopped(null);

				// shut down the listener, quit pumping sockets
				server.QuitPumpingEvents(null);

				throw new UnrenderableFileException(this, "\"" + filename + "\" cannot be rendered, it doesn't support the 'Print' nor the 'PrintTo' verb.");
			}

			// wait up to 10 minutes for the printer to finish
			int nTimeout;
			// 600000 ms is 10 minutes, counted down by 100 ms per pass, so at most 6000 passes.
			nTimeout = 600000;
			Sockets.SocketServer.Message ("Entering loop to wait for socket thread to finish");
			do 
			{
				// this implicitly empties message queue
				Application.DoEvents();

				// sleep for 1/10 sec
				Thread.Sleep(100);

				// if user wants to cancel (and we havn't already)
				// terminate the driver and bail out
				CancelIfRequested();

				// Counts only the sleep, not the time spent in DoEvents, so the real wait can
				// exceed 10 minutes.
				nTimeout -= 100;
			}
			while (nTimeout > 0 && server.NotDoneYet);
			Sockets.SocketServer.Message ("After loop that waits for socket thread to finish");
			
			CompleteProgress();

			// if we timed out before we finished, just stop serving the socket
			// otherwise the socket will still be bound, not null
			if (nTimeout <= 0)
			{
				// The loop ended by timeout while the server was still busy; its thread has to be
				// stopped here since it will not finish by itself.
				server.StopServingKillThread();
			}

			// an error raised while printing is passed on to the caller
			if (mEx != null)
				throw mEx;

			// if this flag is set we are bailing because the user canceled
			// the rendering
			if (bSentCancelToDriver)
				throw new RenderCanceledException(this, "User canceled the rendering");

			return Images;
		}



		/// <summary>
		/// Polls the progress manager for a user cancel and forwards it to the server once. Returns
		/// true only on the call that sends the cancel.
		/// </summary>
		bool CancelIfRequested()
		{
			// if we havn't told the driver to bail to stop capturing
			// check to see if the user pressed cancel, if they did
			// tell the driver to bail and stop capturing
			if (!bSentCancelToDriver)
			{
				if (PrintProgressMgr.pSingle.PrintStatus == "Cancel")
				{
					// even though we are done, set the print flag to cancel
					// the document thereby saving pNoPages to be an accurate
					// value.
					server.OtherThreadWantsToCancel = true;

					// flag if we sent the cancel or not
					bSentCancelToDriver = true;
					Sockets.SocketServer.Message ("Setting flag that implements canceling printing.");					
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// NOTE - We may have to wait for the render to COMPLETE IF we want to know 
		/// there is no content in the file... marked this as part of a methodthat 
		/// contains this as a know limitation
		/// </summary>
		void Print(string source)
		{
			// The finally must run even if starting the print thread throws, so the user's default
			// printer is always restored.
			try
			{
				// process the file that we passed in... based on the extension of the
				// file, there are different ways to print the file...
				// eg: Word docs should be opened in Word and then printed
				// Plain old associated programs can accept a 'Print' verb, use that too

				
				// When we print web pages... if we don't save the printer name
				// off the user who is actually logged in can get messed up.  With this line
				// we wipe out the users default printer, you may risk wiping out their printer
				// settings on some OSes for other printers.  You have to bail immediately to
				// ensure this is the case.  It may cause some issues during hung printing
				// delta jobs etc where we set the users printer via some code, note it has to
				// be followed by an API call that says 'yes use this printer'  ugh
				SaveDefaultPrinter();

				// Applications started by verb or by Office print to the default printer, so it
				// has to be the virtual printer before the print thread starts.
				DefaultPrinter.Name = VirtualPrinterMgr.PrinterName;

				sourceFile = source;

				// Printing runs on its own thread so this thread can keep pumping messages for the
				// socket server while the application prints.
				ThreadStart  ts = new ThreadStart(SelectPrintType);
				Thread bgthread = new Thread(ts);
				bgthread.Start();

				WaitForFirstPage();

				return;
			}
			finally
			{
				// Restoring the default printer while Excel is still printing would send the rest
				// of its output to the user's own printer.
				WaitForExcelMultiplePrintJobs();

				// don't know what typical MSFT programs do here, but we should reset the printer back to what it was because
				// we might have messed up the users login printer when we changed it to our virtual printer
				string originalPrinter = RestoreDefaultPrinter();
				// An empty result means nothing was saved; in that case or when the saved name is
				// the virtual printer, applications are told to reload the default printer from
				// the registry.
				if (originalPrinter == VirtualPrinterMgr.PrinterName || originalPrinter == "") 
				{
					// send all win32 apps a message that will cause them to reload their default printer from the registry
					WinBase.WriteProfileString("windows", "Device", null);
					// 0xffff is HWND_BROADCAST and 0x1a is WM_SETTINGCHANGE, as named in
					// WinUser.Constants.
					WinUser.SendNotifyMessage((IntPtr)0xffff, 0x1a, (IntPtr)0, "windows");
				}
			}

		}

		/// <summary>
		/// Runs on the background print thread. Chooses the printing route by the file extension,
		/// checking web extensions first so they go through Word even if another rule would match.
		/// </summary>
		void SelectPrintType()
		{
			// Select between 'web print jobs' and any other type
			// of file.  If the file type is one that we deem to have web content (eg: HTML, htm, url, ect)
			// it is printed through Word, office documents through their application and
			// anything else through its associated program

			string extension = new FileInfo(sourceFile).Extension.ToLower();

			if (PNGRenderer.WebFileType(extension))
			{
				PrintWordDoc();
			}
			else if(extension.EndsWith(".doc") || extension.EndsWith(".docx"))
			{
				PrintWordDoc();
			}
			else if(extension.EndsWith(".xls") || extension.EndsWith(".xlsx"))
			{
				PrintExcelDoc();
			}
			else
			{
				PrintStandardDoc();
			}
		}

		/// <summary>
		/// Blocks the print thread until the socket server reports it has finished, so the
		/// application is not quit while pages are still arriving.
		/// </summary>
		void WordExcelWaitForDonePrinting()
		{
			// serve printer events until we're done printing the file
			while (server.NotDoneYet)
			{
				// this implicitly empties message queue
				Application.DoEvents();

				// sleep for 1/10 sec
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Spins while PrintExcelDoc runs; the flag is cleared in its finally, so an Excel failure
		/// still ends this wait.
		/// </summary>
		void WaitForExcelMultiplePrintJobs()
		{
			while(excelIsRunning_)
			{
				// this implicitly empties message queue
				Application.DoEvents();

				// sleep for 1/10 sec
				Thread.Sleep(100);
			}
		}
		
		/// <summary>
		/// Opens the file in a new Word instance and prints it with Background false, so PrintOut
		/// returns only after spooling.
		/// </summary>
		private void PrintWordDoc()
		{
			ObjWord = new Microsoft.Office.Interop.Word.ApplicationClass();

			try
			{
				object filename = sourceFile;
				object oMissing = System.Reflection.Missing.Value;
				object isVisible = true;
				object readOnly = System.Reflection.Missing.Value;
				object oFalse = System.Reflection.Missing.Value;;
				object confirmConversions = System.Reflection.Missing.Value;
				object templateDir = System.Reflection.Missing.Value;;
				object format = System.Reflection.Missing.Value;;
				object openConflictDocument = System.Reflection.Missing.Value;;
				object openAndRepair = System.Reflection.Missing.Value;;
				object documentDirection = System.Reflection.Missing.Value;
				object noEncodingDialog = System.Reflection.Missing.Value;

				ObjWord.Documents.Open(ref filename, ref oMissing, ref isVisible, 
					ref readOnly, ref oFalse, ref confirmConversions, ref templateDir, 
					ref format, ref openConflictDocument, ref openAndRepair, 
					ref documentDirection, ref noEncodingDialog);


				object Background = false;
				object Append = System.Reflection.Missing.Value;
				object Range = System.Reflection.Missing.Value;
				object OutputFileName = System.Reflection.Missing.Value;
				object From = System.Reflection.Missing.Value;
				object To = System.Reflection.Missing.Value;
				object Item = System.Reflection.Missing.Value;
				object Copies = System.Reflection.Missing.Value;
				object Pages = System.Reflection.Missing.Value;
				object PageType = System.Reflection.Missing.Value;
				object PrintToFile = System.Reflection.Missing.Value;
				object Collate = System.Reflection.Missing.Value;
				object FileName = System.Reflection.Missing.Value;
				object ActivePrinterMacGX = System.Reflection.Missing.Value;
				object ManualDuplexPrint = System.Reflection.Missing.Value;
				object PrintZoomColumn = System.Reflection.Missing.Value;
				object PrintZoomRow = System.Reflection.Missing.Value;
				object PrintZoomPaperWidth = System.Reflection.Missing.Value;
				object PrintZoomPaperHeight = System.Reflection.Missing.Value;

				ObjWord.PrintOut(ref Background, ref Append, ref Range, ref OutputFileName,
					ref From, ref To, ref Item, ref Copies, ref Pages, ref PageType,
					ref PrintToFile, ref Collate, ref FileName, ref ActivePrinterMacGX,
					ref ManualDuplexPrint, ref PrintZoomColumn, ref PrintZoomRow, ref PrintZoomPaperWidth,
					ref PrintZoomPaperHeight);

				// Marking the document saved keeps Quit from raising a save prompt that would
				// block the print thread.
				ObjWord.ActiveDocument.Saved = true;		// this prevents word from displaying a save dlg (even though we don't save anything).
															// its there when we don't do something to prevent the notification of any unsaved changes
			}
			catch (Exception e)
			{
				// just kill the rendering and bail out
				CancelDueToError();

				mEx = new RendererException(e.Message);
			}
			finally
			{
				// any outstanding print jobs for this doc
				WordExcelWaitForDonePrinting();

				// word is too fast, socket isn't done yet but it quits... sometime we lose the last page.
				Thread.Sleep(2000);

				// we set the object Saved... word didn't think it changed; don't save... it would just dirty the file...

				object missing = System.Reflection.Missing.Value;
				object saveChanges = System.Reflection.Missing.Value;

				ObjWord.Quit(ref saveChanges, ref missing, ref missing);
			}
		}

		/// <summary>
		/// Opens the workbook read-only in a new Excel instance and prints it. Errors are not
		/// thrown but cancel the render and are stored in mEx for Render to rethrow.
		/// </summary>
		private void PrintExcelDoc()
		{
			ObjExcel = new Excel.ApplicationClass();
			// Set before anything can fail so the wait in Print always sees it; cleared only in
			// the finally.
			excelIsRunning_ = true;

			Excel.Workbooks workbooks = null;
			Excel.Sheets objWorksheets = null;
			Excel.Workbook objWorkbook = null;

			try
			{
				workbooks = ObjExcel.Workbooks;
				object oMissing = System.Type.Missing;
				object readOnly = (object)true;
				object updateLinks = System.Type.Missing;
				object ignoreReadOnlyRecom = System.Type.Missing;
				object opennewwindow = System.Type.Missing;
				object origin = System.Type.Missing;
				object msgbox = System.Type.Missing;
				object delimiter = System.Type.Missing;
				object editable = System.Type.Missing;
				object notify = System.Type.Missing;
				object converter = System.Type.Missing;
				object addtomru = System.Type.Missing;
				objWorkbook = workbooks.Open(sourceFile, oMissing, readOnly, updateLinks, ignoreReadOnlyRecom, opennewwindow, 
					origin, msgbox, delimiter, editable, notify, converter, addtomru);


				objWorksheets = objWorkbook.Sheets;
				Excel.Worksheet objWorksheet;
				if (IsWorkbookEmpty(objWorksheets, out objWorksheet))
				{
					// Known Limitation 038
					// Bug: the last worksheet is emptry (no data) causing the LibSocket.dll to quit serving early
					// that means if there is any data in any of the following worksheets (sheets are pages in excel)
					// the data doesn't get 'printed', hence the spooler never sees it.  By adding a space as the last sheet
					// it ensures that the spooler catches all of the data.
					// A glitch is that creating the sheet causes excel to prompt the user to save the file, but we don't let
					// them actually 'save', it just dirties it and the .sui files go off and print.
					// Only new workbooks created in Excel 2000 format exhibit the bug.
					((Excel.Range)objWorksheet.Cells[1, 1]).Formula = " ";
					objWorkbook.Saved = true;
				}

				object oPrintout = System.Type.Missing;
				object oPraper = System.Type.Missing;
				object oPrinttofile = System.Type.Missing;
				object oPrpaperQaulity = System.Type.Missing;
				object oPrintAsBitmap = System.Type.Missing;
				object oPreview = System.Type.Missing;
				object oActivePrinter = System.Type.Missing;

				// Reassigning ActivePrinter to its own value is needed or Excel prints only the
				// first job.
				string activePrinter = ObjExcel.ActivePrinter;// We need to do this because excel will refuse to
				ObjExcel.ActivePrinter = activePrinter;			// print any date after the first.   

				objWorkbook.PrintOut(oPrintout, oPraper, oPrinttofile, oPrpaperQaulity,
					ObjExcel.ActivePrinter, oPrintAsBitmap, oPreview, oActivePrinter);


				objWorkbook.Saved = true;

				// Last resort. We need to manually delete any hanging print jobs
				DeleteOrphanedPrintJobs();
			}
			catch (Exception e)
			{
				// just kill the rendering and bail out
				CancelDueToError();

				mEx = new RendererException(e.Message);
			}
			finally
			{
				// here to ensure the flag is cleared
				excelIsRunning_ = false;

				// any outstanding print jobs for this doc
				WordExcelWaitForDonePrinting();

				Thread.Sleep(2000);

				objWorksheets = null;
				objWorkbook = null;
				workbooks = null;
				ObjExcel.Quit();
				ObjExcel = null;

				// Collect twice with finalizers in between so the COM wrappers for the workbook
				// and sheets are released and the Excel process can exit.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}		
		}

		/// <summary>
		/// Returns true when no visible sheet, chart or dialog sheet has content; emptyWorksheet is
		/// then the last visible empty worksheet, or null if none was visible. Hidden sheets are
		/// skipped.
		/// </summary>
		bool IsWorkbookEmpty(Excel.Sheets worksheets, out Excel.Worksheet emptyWorksheet)
		{
			emptyWorksheet = null;

			foreach (object worksheet in worksheets)
			{
				// Spreadsheets can actually be charts, which property contains this type,
				// checking for charts will fail because the object won't even be there and you'll get a 
				// careful... some go boom if you try and get a property that doesn't exist type error

				// To bad this doesn't get inherited off a base class, then we could go
				// if (true).  Just checking for visibility in both dpes the trick

				Excel.Worksheet sheet = worksheet as Excel.Worksheet;
				if (sheet != null)
				{
					if (sheet.Visible != Excel.XlSheetVisibility.xlSheetVisible)
						continue;

					object missing = System.Type.Missing;
					Excel.Range range = sheet.UsedRange;
					Excel.Range cells = sheet.Cells;
					Excel.Range cell1 = (Excel.Range)cells[1, 1];
					int iCount = range.Count;
					string addr = range.get_Address(missing, missing, Excel.XlReferenceStyle.xlA1, missing, missing);
					string val = (string)cell1.Formula;

					// does not have any content in it, # items == 0 and # of char == 0
					if (iCount == 1 && addr == "$A$1" && (val == null || val == ""))
					{
						// just fall thru and don't return... empty will be true
						emptyWorksheet = sheet;
						continue;
					}

					// this sheet has data
					return false;

				} // if object != null


				// less risky then deal with an Excel.Chart, if it's a chart and visible return immediately
				// not sure if charts imply data, but this limitation only occurs when sheets are
				// blank, if the user has one blank sheet and one sheet with a chart, and removes the content of the
				// blank sheet, if that sheet is blank we will continue to not see any data...  this could cause
				// an error where we miss content...
				Excel.Chart objChart = worksheet as Excel.Chart;
				if (objChart != null)
				{
					if (objChart.Visible != Excel.XlSheetVisibility.xlSheetVisible)
						continue;

					// chart is visible, has value  - we must return
					return false;
				}

				// very risky, lets bail anyway, if it is visible it has some value..
				// if not visible we do not want to return... it gets weird
				Excel.DialogSheet objDialog = worksheet as Excel.DialogSheet;
				if (objDialog != null && objDialog.Visible == Excel.XlSheetVisibility.xlSheetVisible)
				{
					// dialog is visible, which implies content, return false
					return false;
				}

			}

			// no cells have content
			return true;
		}
		

		/// <summary>
		/// Same cancel as CancelIfRequested, but unconditional, for errors raised while printing.
		/// </summary>
		void CancelDueToError()
		{
			// even though we are done, set the print flag to cancel
			// the document thereby saving pNoPages to be an accurate
			// value.
			server.OtherThreadWantsToCancel = true;

			// flag if we sent the cancel or not
			bSentCancelToDriver = true;
			Sockets.SocketServer.Message ("Setting flag that implements canceling printing, due to error.");					
		}

		/// <summary>
		/// Returns when the first page arrives, the file proves unrenderable or the server stops;
		/// it can loop forever if none of these happens.
		/// </summary>
		void WaitForFirstPage()
		{
			do 
			{
				if (bGotAPageAnyPage)
					break;

				// unrenderable file bails us too
				if (bUnrenderableFile)
					break;

				// BROKEN - this cause is situation on excel files, the doc is blank
				// and we miss all data because it quits early...
				if (!server.NotDoneYet)
					return;

				// this implicitly empties message queue
				Application.DoEvents();

				// sleep for 1/10 sec
				Thread.Sleep(100);
			}
			while (true);

		}

		/// <summary>
		/// Must be called before the default printer is changed, or the virtual printer name would
		/// be saved instead.
		/// </summary>
		void SaveDefaultPrinter()
		{
			savedDefaultPrinter = DefaultPrinter.Name;
		}

		/// <summary>
		/// Clears the saved name so a second call returns "" and restores nothing.
		/// </summary>
		string RestoreDefaultPrinter()
		{
			if (savedDefaultPrinter != null && savedDefaultPrinter.Length > 0)
			{
				DefaultPrinter.Name = savedDefaultPrinter;
				string restored = savedDefaultPrinter;
				savedDefaultPrinter = null;
				return restored;
			}
			return "";
		}

		/// <summary>
		/// Prints through the file's associated program using the shell Print verb. Without that
		/// verb it only flags the file as unrenderable. Waits at most WAITENDPROCESSTIMEOUT (30 s)
		/// for the process.
		/// </summary>
		private void PrintStandardDoc()
		{
			// this needs to be waited for...
			ProcessStartInfo psi = new ProcessStartInfo(sourceFile);
			
			psi.UseShellExecute = true;
			psi.CreateNoWindow = true;
			psi.WindowStyle = ProcessWindowStyle.Hidden;

			// there is no method 'HasPrintVerb', instead we have to get the 
			// whole list of verbs and compare each
			string[] verbs = psi.Verbs;
			bool bIsContained = false;
			foreach (string verb in verbs)
			{
				// Verbs are compared case-insensitively.
				if (verb.ToLower() == "print")
				{
					bIsContained = true;
				}
				if (bIsContained)
					break;
			}
			if (bIsContained == true)
			{
				psi.Verb = "Print";
			}
			else
			{
				bUnrenderableFile = true;
				return;
			}
	
			Process proc = new Process();

			proc.StartInfo = psi;

			try
			{
				bool bResult;
				bResult = proc.Start();
				if (bResult)
					proc.WaitForExit(WAITENDPROCESSTIMEOUT);
				else
					System.Threading.Thread.Sleep(WAITENDPROCESSTIMEOUT);
			}
			catch (Exception)
			{
				// we've seena situation where we willl never finish and must hangup

				// wait out the timeout so the user has plenty of time to see the file
				System.Threading.Thread.Sleep(WAITENDPROCESSTIMEOUT);
			}

			finally
			{
				proc.Close();
			}
		}
		
		private static bool HasPrintVerb(string extension)
		{
			ProcessStartInfo psi = new ProcessStartInfo(extension);
			string[] verbs = psi.Verbs;
			foreach (string verb in verbs)
			{
				if (verb.ToLower() == "print" || verb.ToLower() == "printto")
				{
					return true;
				}
			}
			return false;
		}

		public static bool WebFileType(string extension)
		{
			string extLower = extension.ToLower();
			foreach (string webExtension in mWebPrintJobExt)
			{
				if (extLower.EndsWith(webExtension))
				{
					return true;
				}
			}
			return false;
		}



		/// <summary>
		/// Called for each page image; the PNG goes to a new temp file and only its path is kept.
		/// </summary>
		private void PageComplete(Image img)
		{
			// write the image out to a temp file, the writePNG thread deletes it
			string t = Path.GetTempFileName();
			img.Save(t, ImageFormat.Png);
			Images.Add(t);
		}
		
		
		private void BeginProgress()
		{
			if (PrintStartedEvent != null)
			{
				PrintStartedEvent(new EventArgs());
			}
		}

		/// <summary>
		/// The page-seen flag is set only when someone subscribes to PageRendered, so without a
		/// subscriber WaitForFirstPage waits until the server stops.
		/// </summary>
		private void UpdateProgress(int page)
		{
			if (PageRenderedEvent != null)
			{
				bGotAPageAnyPage = true;
				PageRenderedEvent(new PrintProgressMgr.PrintUpdatedEventArgs(page));
			}
		}

		private void CompleteProgress()
		{
			PrintProgressMgr.pSingle.printJobCompleted();
			if (PrintCompleteEvent != null)
			{
				PrintCompleteEvent(new EventArgs());
			}		
		}

		
		/// <summary>
		/// Deletes every job still queued on the virtual printer, not only this render's. Throws
		/// Win32Exception on any spooler failure.
		/// </summary>
		void DeleteOrphanedPrintJobs()
		{
			IntPtr hPrinter = IntPtr.Zero;

			try
			{
				uint lNeeded=0;
				uint lReturned=0;

				// need these ins scope (even if an exception occurrs)
				JobInfos jobInfos = null;

				// Open printer handle.
				WinSpool.OpenPrinter(VirtualPrinterMgr.PrinterName, out hPrinter, IntPtr.Zero);

				if (hPrinter == IntPtr.Zero)
				{
					throw new Win32Exception(Marshal.GetLastWin32Error(), "OpenPrinter failed.");
				}
				else
				{
					// Get the value of the job that we want.
					if (!WinSpool.EnumJobs(hPrinter, 0, System.UInt32.MaxValue, 1, IntPtr.Zero, 0, ref lNeeded, ref lReturned))
					{
						int lastErr = Marshal.GetLastWin32Error();
						if (lastErr == WinError.Constants.ERROR_INSUFFICIENT_BUFFER)
						{
							// this buffer contains an array of jobinfo structures
							IntPtr pJobInfo = Marshal.AllocHGlobal((int)lNeeded);

							if (!WinSpool.EnumJobs(hPrinter, 0, System.UInt32.MaxValue, 1, pJobInfo, lNeeded, ref lNeeded, ref lReturned))
							{
								// This reports the error code from the first call, not from this
								// one.
								throw new Win32Exception(lastErr, "EnumJobs failed.");
							}
							else
							{
								// wrap our jobinfos structure in a more readily usable
								// class
								jobInfos = new JobInfos(pJobInfo, (int)lReturned, 1);

								// Freed right after wrapping, so JobInfos must copy the structures
								// out of the buffer when it is built.
								Marshal.FreeHGlobal (pJobInfo);
							}

						}
						else
						{
							throw new Win32Exception(lastErr, "EnumJobs failed.");
						}

					} // end if there are more jobs than will fit into one enumjobs allocation 
					else
					{
						// there are no jobs
						// we'll handle below
					}

					// Delete the orphaned print jobs.
					// we can do this without hitting the 'ELSE' case b/c if we 
					// don't open a valid response for enumJobs we'll quit before
					// we get here (any exception, 
					if (jobInfos != null && jobInfos._jobInfos1 != null)
					{
						foreach (JOB_INFO_1 jobInfo in jobInfos._jobInfos1)
						{
							if (WinSpool.SetJob(hPrinter, jobInfo.JobId, 0, IntPtr.Zero, JobControl.DeletePrintJob)==0) 
							{
								throw new Win32Exception(Marshal.GetLastWin32Error(), "SetJob failed.");
							}
						}
					}
				}
			}
			finally
			{
				// Close printer.
				if (hPrinter != IntPtr.Zero) 
				{
					if (!WinSpool.ClosePrinter(hPrinter)) 
					{
						throw new Win32Exception(Marshal.GetLastWin32Error(), "ClosePrinter failed.");
					} 
				}
			}

		}
	}  // class TELVILIO.Rendering.PNGRenderer
}    // namespace TELVILIO.Rendering namespace
