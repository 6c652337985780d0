/*
 * Handles one mail window for secure sending and reading. Per-message rights options live in the
 * mProperties table; the command bar click handlers toggle them, and UpdateControls redraws every
 * button from that table. On a secure send, BeginSendSecure checks the licence and aliases, then
 * ProcessSendSecure renders the body and attachments into a template, saves it as an .ecc file and
 * swaps it in for the original attachments. The decode methods do the reverse: they load an
 * attached .ecc into mEditor once, write its thread HTML into the body, and re-add extracted files
 * through FixAttachments.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using TELVILIO;
using TELVILIO.Interop.Win32;
using TELVILIO.Licensing;
using TELVILIO.Rendering;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Word;

using Redemption;

using ZalraRio;

using TaceoAddin12;

using Thread = System.Threading.Thread;

namespace TaceoAddin
{
	public partial class AddinMailItem
	{
		#region Constants

		/// <summary>
		/// These are the wake mask, the signalled result and the remove flag used by
		/// WaitWithMsgLoop; their values are passed straight to the Win32 calls there.
		/// </summary>
		private const int QS_ALLINPUT = 0;
		private const int WAIT_OBJECT_0 = 0;
		private const int PM_REMOVE = 0;

		#endregion Constants

		#region Properties

		/// <summary>
		/// Flipped by OnSendSecureClick and written back by SetSendSecureButton. While it is false,
		/// the rights buttons are disabled.
		/// </summary>
		private bool mSendSecure;
		private Inspector mInspector;
		private MailItem mMailItem;
		/// <summary>
		/// Keys are StartDate and EndDate (DateTime), plus UseStartDate, UseEndDate, ViewRights,
		/// PrintRights, ExtractRights and EncryptMessageBody (bool). Every accessor and
		/// UpdateControls unboxes with a cast, so each key must hold a value of that type. The
		/// constructor sets them all, and the table is handed whole to AddinUtil.EmailMessageBody.
		/// </summary>
		private Hashtable mProperties;

		/// <summary>
		/// Built once in InitializeToolbar. Every Set*Button method dereferences it, so
		/// UpdateControls must not run before the toolbar exists.
		/// </summary>
		private AddinCommandBar mAddinCommandBar;
		/// <summary>
		/// Set only after InitializeToolbar has built the bar. OnActivateInspector does its setup
		/// work only while this is false.
		/// </summary>
		private bool mFinishedInitialize;
		private bool mOpened;
		/// <summary>
		/// Ensures a failed attachment delete is reported at most once for the life of this object.
		/// </summary>
		private bool mDeleteToast;
		/// <summary>
		/// Set when ProcessSendSecure finishes rewriting and saving the message. It is also set
		/// when the user agrees to send with nothing to protect.
		/// </summary>
		private bool mSendComplete;

		/// <summary>
		/// The .ecc loaded by a decode method. It is loaded on first use and reused after that, and
		/// when it is present ProcessSendSecure carries its thread into the new main message.
		/// </summary>
		private RMCEditor mEditor;
		/// <summary>
		/// Owner window for every dialog this object shows. It is filled lazily by
		/// CaptureParentWindow.
		/// </summary>
		private IWin32Window mParentWindow;
		private bool cancelSendOnce;

		#endregion Properties

		#region Accessors

		/// <summary>
		/// Returns DateTime.MinValue when the start bound is switched off, so SetTimingRights
		/// receives an open lower bound rather than the stored date.
		/// </summary>
		public object StartDate
		{
			get 
			{
				if (UseStartDate)
					return this.mProperties["StartDate"];
				else
					return DateTime.MinValue;
			}
		}
		/// <summary>
		/// Returns DateTime.MaxValue when the end bound is switched off. ShowTimingRightsWindow
		/// treats that value as "no end date".
		/// </summary>
		public object EndDate
		{
			get 
			{
				if (UseEndDate)
					return this.mProperties["EndDate"];
				else
					return DateTime.MaxValue;
			}
		}
		public bool UseStartDate
		{
			get
			{
				return (bool)this.mProperties["UseStartDate"];
			}
		}
		public bool UseEndDate
		{
			get
			{
				return (bool)this.mProperties["UseEndDate"];
			}
		}
		public MailItem MailItem
		{
			get { return mMailItem;     }
		}
		public Inspector Inspector
		{
			get { return mInspector;  }
		}

		#endregion Accessors

		#region Constructor

		/// <summary>
		/// Defaults: start is now and end is now plus 7 days, but both bounds are off. Only
		/// ViewRights and EncryptMessageBody start true, and the send toggle starts off. Running
		/// the collect-and-finalize pair twice lets objects freed by finalizers in the first round
		/// be reclaimed in the second.
		/// </summary>
		public AddinMailItem(Inspector inspector, bool opened)
		{
			mProperties = new Hashtable();

			mInspector = inspector;

			mProperties["StartDate"] = DateTime.Now;
			mProperties["EndDate"] = DateTime.Now.AddDays(7);

			mProperties["UseStartDate"] = false;
			mProperties["UseEndDate"] = false;
            
			mProperties["ViewRights"] = true;
			mProperties["PrintRights"] = false;
			mProperties["ExtractRights"] = false;
			mProperties["EncryptMessageBody"] = true;

			mFinishedInitialize = false;

			mSendSecure = false;

			mOpened = opened;
			mDeleteToast = false;
			mSendComplete = false;

			// Make sure we don't leave a Word document around when we get
			// done, if we are going to be quiting Outlook (see Confluence #4314).
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}

		#endregion Constructor

		#region Internal Methods

		/// <summary>
		/// Only the first call has any effect. Whatever window is in the foreground at that moment
		/// becomes the owner of all later dialogs from this object.
		/// </summary>
		private void CaptureParentWindow()
		{
			if (this.mParentWindow == null)
			{
				IntPtr desktopWindow = User32.GetForegroundWindow();
				IWin32Window window = new Win32Window(desktopWindow);
				this.mParentWindow = window;
			}
		}

		/// <summary>
		/// Sets mSendSecure itself as well as the caption and tooltip. UpdateControls passes the
		/// current value in, so a redraw leaves the flag unchanged.
		/// </summary>
		private void SetSendSecureButton(bool active)
		{
			string baseStr = "Send Secure";
			if (active)
			{
				mSendSecure = true;
				mAddinCommandBar.SendMailButton.Caption = baseStr + " - ON ";
				mAddinCommandBar.SendMailButton.TooltipText = Blather.String ("OLAddinSendButtonOnTooltip");

				// Enable the other buttons.
				mAddinCommandBar.TimingRightsButton.Enabled = true;
				mAddinCommandBar.ViewRightsButton.Enabled = true;
				mAddinCommandBar.PrintRightsButton.Enabled = true;
				mAddinCommandBar.ExtractRightsButton.Enabled = true;
				mAddinCommandBar.EncryptMessageBodyButton.Enabled = true;
			}
			else
			{
				mSendSecure = false;
				mAddinCommandBar.SendMailButton.Caption = baseStr + " - OFF";
				mAddinCommandBar.SendMailButton.TooltipText = Blather.String ("OLAddinSendButtonOffTooltip");

				// Disable the other buttons.
				mAddinCommandBar.TimingRightsButton.Enabled = false;
				mAddinCommandBar.ViewRightsButton.Enabled = false;
				mAddinCommandBar.PrintRightsButton.Enabled = false;
				mAddinCommandBar.ExtractRightsButton.Enabled = false;
				mAddinCommandBar.EncryptMessageBodyButton.Enabled = false;
			}
		}

		/// <summary>
		/// Picks one of four captions from the two flags. For example, useStart true and useEnd
		/// false gives "Start: " plus the short start date, shown with an icon and caption. A
		/// button that is visible is hidden and shown again before its style changes; a hidden
		/// button stays hidden.
		/// </summary>
		private void SetTimingRightsButton(bool useStart, DateTime start, bool useEnd, DateTime end)
		{
			// Reset the visibility of the toolbar button.
			if (mAddinCommandBar.TimingRightsButton.Visible)
			{
				mAddinCommandBar.TimingRightsButton.Visible = false;
				mAddinCommandBar.TimingRightsButton.Visible = true;
			}

			// With neither bound set, the style is icon-only, so the "No Timing Rights set"
			// caption is not drawn.
			if (!useStart && !useEnd)
			{
				// No Timing Rights
				mAddinCommandBar.TimingRightsButton.Style = MsoButtonStyle.msoButtonIcon;
				mAddinCommandBar.TimingRightsButton.Caption = "No Timing Rights set";
			}
			else if (useStart && !useEnd)
			{
				// Start Date
				mAddinCommandBar.TimingRightsButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.TimingRightsButton.Caption = "Start: " + start.ToShortDateString();
			}
			else if (!useStart && useEnd)
			{
				// End Date
				mAddinCommandBar.TimingRightsButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.TimingRightsButton.Caption = "End: " + end.ToShortDateString();
			}
			else
			{
				// Start and End Date
				mAddinCommandBar.TimingRightsButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.TimingRightsButton.Caption = "Start: " + start.ToShortDateString() + "  End: " + end.ToShortDateString();
			}
		}

		/// <summary>
		/// When view rights are off, the style becomes icon-only and only the tooltip changes. The
		/// earlier caption is kept but not drawn.
		/// </summary>
		private void SetViewRightsButton(bool viewRights)
		{
			if (mAddinCommandBar.ViewRightsButton.Visible)
			{
				mAddinCommandBar.ViewRightsButton.Visible = false;
				mAddinCommandBar.ViewRightsButton.Visible = true;
			}

			if (!viewRights)
			{
				mAddinCommandBar.ViewRightsButton.Style = MsoButtonStyle.msoButtonIcon;
				mAddinCommandBar.ViewRightsButton.TooltipText = Blather.String("OLAddinViewRightsOffTooltip");
			}
			else
			{
				mAddinCommandBar.ViewRightsButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.ViewRightsButton.Caption = Blather.String ("OLAddinViewRightsText");
				mAddinCommandBar.ViewRightsButton.TooltipText = Blather.String("OLAddinViewRightsOnTooltip");
			}
		}

		/// <summary>
		/// Unlike the view button, the off state here also replaces the caption.
		/// </summary>
		private void SetPrintRightsButton(bool printRights)
		{
			if (mAddinCommandBar.PrintRightsButton.Visible)
			{
				mAddinCommandBar.PrintRightsButton.Visible = false;
				mAddinCommandBar.PrintRightsButton.Visible = true;
			}

			if (!printRights)
			{
				mAddinCommandBar.PrintRightsButton.Style = MsoButtonStyle.msoButtonIcon;
				mAddinCommandBar.PrintRightsButton.Caption = "Print Rights Off";
				mAddinCommandBar.PrintRightsButton.TooltipText = Blather.String("OLAddinPrintRightsOffTooltip");
			}
			else
			{
				mAddinCommandBar.PrintRightsButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.PrintRightsButton.Caption = Blather.String ("OLAddinPrintRightsText");
				mAddinCommandBar.PrintRightsButton.TooltipText = Blather.String("OLAddinPrintRightsOnTooltip");
			}
		}

		private void SetExtractRightsButton(bool extractRights)
		{
			if (mAddinCommandBar.ExtractRightsButton.Visible)
			{
				mAddinCommandBar.ExtractRightsButton.Visible = false;
				mAddinCommandBar.ExtractRightsButton.Visible = true;
			}

			if (!extractRights)
			{
				mAddinCommandBar.ExtractRightsButton.Style = MsoButtonStyle.msoButtonIcon;
				mAddinCommandBar.ExtractRightsButton.Caption = "Extract Rights Off";
				mAddinCommandBar.ExtractRightsButton.TooltipText = Blather.String("OLAddinExtractRightsOffTooltip");
			}
			else
			{
				mAddinCommandBar.ExtractRightsButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.ExtractRightsButton.Caption = Blather.String ("OLAddinExtractRightsText");
				mAddinCommandBar.ExtractRightsButton.TooltipText = Blather.String("OLAddinExtractRightsOnTooltip");
			}
		}

		/// <summary>
		/// When body encryption is on, the button is icon-only with the whole-message caption. When
		/// it is off, the attachments-only caption is drawn beside the icon.
		/// </summary>
		private void SetEncryptMessageBodyButton(bool encryptMessageBody)
		{
			if (mAddinCommandBar.EncryptMessageBodyButton.Visible)
			{
				mAddinCommandBar.EncryptMessageBodyButton.Visible = false;
				mAddinCommandBar.EncryptMessageBodyButton.Visible = true;
			}

			if (encryptMessageBody)
			{
				mAddinCommandBar.EncryptMessageBodyButton.Style = MsoButtonStyle.msoButtonIcon;
				mAddinCommandBar.EncryptMessageBodyButton.Caption = "Protect Message Body and Attachments";
				mAddinCommandBar.EncryptMessageBodyButton.TooltipText = Blather.String("OLAddinEncryptEmailOffTooltip");
			}
			else
			{
				mAddinCommandBar.EncryptMessageBodyButton.Style = MsoButtonStyle.msoButtonIconAndCaption;
				mAddinCommandBar.EncryptMessageBodyButton.Caption = "Protect Attachments Only";
				mAddinCommandBar.EncryptMessageBodyButton.TooltipText = Blather.String("OLAddinEncryptEmailOnTooltip");
			}
		}

		#endregion Internal Methods

		#region Event Handlers

		/// <summary>
		/// Runs under a lock on this object, so two activations cannot interleave their setup. The
		/// object is stored as the current inspector through an as-cast, which gives null if it is
		/// not an OutlookInspector. Setup runs only until mFinishedInitialize is set. For a Word
		/// editor, the Word application is reached through the safe inspector's WordEditor and
		/// handed to WordEvents. Any exception is swallowed so activation never fails in the host.
		/// </summary>
		public void OnActivateInspector()
		{
			lock (this)
			{
				try
				{
					OutlookState.Singleton.CurrentOLInspector = this as OutlookInspector;

					if(!mFinishedInitialize)
					{
						if (!mInspector.IsWordMail())
						{
							VerifyMailContext(null);
						}
						else
						{
							SafeInspector redemptionInspector = new SafeInspector();
							redemptionInspector.Item = mInspector;
							Document doc = redemptionInspector.WordEditor as Document;
							Microsoft.Office.Interop.Word.Application app = doc.Application;
							WordEvents.Singleton.Attach(app);
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Records the item being forwarded in OutlookState for DecodeSecureContentReply. The
		/// source is the current inspector's item, or else the explorer's single selected item
		/// (Selection is 1-based, and the as-cast gives null for non-mail items), or else null.
		/// Cancel is left untouched so the forward always goes ahead.
		/// </summary>
		private void OnMailItemForward(object Response, ref bool Cancel)
		{
			try
			{
				if (OutlookState.Singleton.CurrentOLInspector != null)
					OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.CurrentOLInspector.MailItem;
				else if (OutlookState.Singleton.Application.ActiveExplorer().Selection.Count == 1)
					OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.Application.ActiveExplorer().Selection[1] as MailItem;
				else
					OutlookState.Singleton.ReplyToItem = null;

				OutlookState.Singleton.IsForward = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same source selection as OnMailItemForward, but it clears IsForward. That stops
		/// DecodeSecureContentReply from deleting and rebuilding attachments.
		/// </summary>
		private void OnMailItemReply(object Response, ref bool Cancel)
		{
			try
			{
				if (OutlookState.Singleton.CurrentOLInspector != null)
					OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.CurrentOLInspector.MailItem;
				else if (OutlookState.Singleton.Application.ActiveExplorer().Selection.Count == 1)
					OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.Application.ActiveExplorer().Selection[1] as MailItem;
				else
					OutlookState.Singleton.ReplyToItem = null;

				OutlookState.Singleton.IsForward = false;
			}
			catch
			{
			}
		}

		#endregion Controls

		#region Update

		/// <summary>
		/// Reads every option from mProperties and pushes it to its button. It needs
		/// mAddinCommandBar to exist and every table key to be set.
		/// </summary>
		public void UpdateControls()
		{
			this.SetSendSecureButton(this.mSendSecure);
			this.SetTimingRightsButton(this.UseStartDate, (DateTime)this.StartDate, this.UseEndDate, (DateTime)this.EndDate);
			this.SetViewRightsButton((bool)this.mProperties["ViewRights"]);
			this.SetPrintRightsButton((bool)this.mProperties["PrintRights"]);
			this.SetExtractRightsButton((bool)this.mProperties["ExtractRights"]);
			this.SetEncryptMessageBodyButton((bool)this.mProperties["EncryptMessageBody"]);
		}

		#endregion Update

		#region Show Options

		/// <summary>
		/// The timing dialog runs on its own STA thread, which a WinForms dialog needs. Meanwhile
		/// this thread checks Join every 100 ms and calls DoEvents, so the host window keeps
		/// painting. UpdateControls runs only after the dialog thread has ended, so it sees the
		/// dates the dialog wrote.
		/// </summary>
		public void OnTimingRightsClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				this.CaptureParentWindow();

				System.Threading.ThreadStart threadMethod = new System.Threading.ThreadStart(this.ShowTimingRightsWindow);
				Thread dialogThread = new Thread(threadMethod);
				dialogThread.SetApartmentState(System.Threading.ApartmentState.STA);
				dialogThread.Start();

				while (!dialogThread.Join(100))
				{
					System.Windows.Forms.Application.DoEvents();
				}
				
				this.UpdateControls();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Seeds the dialog from the stored options, turning each disabled bound back into a usable
		/// default. For example, with UseEndDate false, EndDate returns MaxValue and the dialog
		/// opens with an end of now plus 7 days. On OK, all four timing keys are overwritten from
		/// the dialog; on Cancel, nothing changes.
		/// </summary>
		private void ShowTimingRightsWindow()
		{
			DateTime start;
			if (this.StartDate != null)
			{
                 if ((DateTime)this.StartDate == DateTime.MinValue)
                 {
                    start = DateTime.Now;
                 }
                 else
                 {
                    start = (DateTime)this.StartDate;
                 }
			}
            else
            {
                start = DateTime.Now;
            }
         
            DateTime end;
			if (this.EndDate != null)
			{
                if ((DateTime)this.EndDate == DateTime.MaxValue)
                     {
                        DateTime temp = DateTime.Now;
                        end = temp.AddDays(7);
                     }
				else
				{
					end = (DateTime)this.EndDate;
				}
            }
            else
            {
                end = DateTime.Now.AddDays(7);
            }
			
			// OpenUntilValue and OpenUntil feed the start keys, and ExpireOnValue and ExpireOn
			// feed the end keys. The values must be a DateTime and a bool for the later casts to
			// succeed.
			using (TemplateDialog dlgTime = new TemplateDialog())
			{   
				dlgTime.Update((bool)this.UseStartDate, start,(bool)this.UseEndDate, end);
				if (DialogResult.OK == dlgTime.ShowDialog(mParentWindow))
				{
					this.mProperties["StartDate"] = dlgTime.OpenUntilValue;
					this.mProperties["EndDate"] = dlgTime.ExpireOnValue;
					this.mProperties["UseStartDate"] = dlgTime.OpenUntil;
					this.mProperties["UseEndDate"] = dlgTime.ExpireOn;
				}
			}
		}

		#endregion Options

		#region Send Button Events

		/// <summary>
		/// Each click handler flips one flag, redraws all buttons, then pauses the calling thread
		/// for 250 ms. Exceptions are swallowed, so a failed redraw leaves the flag flipped.
		/// </summary>
		public void OnSendSecureClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				this.CaptureParentWindow();
				this.mSendSecure = !mSendSecure;
				this.UpdateControls();
				System.Threading.Thread.Sleep(250);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Toggles the ViewRights key; GetTemplateName and SetRights read it at send time.
		/// </summary>
		public void OnViewRightsClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				this.CaptureParentWindow();
				this.mProperties["ViewRights"] = !(bool)this.mProperties["ViewRights"];
				this.UpdateControls();
				System.Threading.Thread.Sleep(250);
			}
			catch
			{
			}
		}

		public void OnPrintRightsClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				this.CaptureParentWindow();
				this.mProperties["PrintRights"] = !(bool)this.mProperties["PrintRights"];
				this.UpdateControls();
				System.Threading.Thread.Sleep(250);
			}
			catch
			{
			}
		}

		public void OnExtractRightsClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				this.CaptureParentWindow();
				this.mProperties["ExtractRights"] = !(bool)this.mProperties["ExtractRights"];
				this.UpdateControls();
				System.Threading.Thread.Sleep(250);
			}
			catch
			{
			}
		}

		public void OnEncryptMessageBodyClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				this.CaptureParentWindow();
				this.mProperties["EncryptMessageBody"] = !(bool)this.mProperties["EncryptMessageBody"];
				this.UpdateControls();
				System.Threading.Thread.Sleep(250);
			}
			catch
			{
			}
		}

		#endregion Send Button Events

		#region Send Secure Content

		/// <summary>
		/// Runs the licence gates in order: hardware licence, then at least one alias of any kind,
		/// then the expiry prompts, and only then ProcessSendSecure. With no aliases at all, the
		/// alias creation form is shown and the method stops, so the user must send again.
		/// </summary>
		private void BeginSendSecure()
		{
			DebugLog.BeginMethodEntry("BeginSendSecure ()");

			LicenseRegistrationClient lrc = new LicenseRegistrationClient();
			LicenseClientAPI lic = LicenseClientAPI.pSingle;
			lic.Init();

			if (!AliasValidator.AffirmHardwareLicense(this.mParentWindow))
			{
				return;
			}

			//if there are no aliases at all, then there is no hope of sending secure... bail out!
			if (lic.pValidEmailAliases.Count < 1 && lic.pUnactivatedAliases.Count < 1 && lic.pUnvalidatedAliases.Count < 1)
			{
				MessageManager.Error (this.mParentWindow, Blather.String("OLAddinNoAliasesCaption"), Blather.String("OLAddinNoAliasesMessage"));
				
                CreateAliasForm caf = new CreateAliasForm();
                caf.ShowDialog(mParentWindow);

                MessageManager.Error (this.mParentWindow, Blather.String("OLAddinAliasCreatedCaption"), Blather.String("OLAddinAliasCreatedMessage"));
				return;
			}
			
			// Both licence kinds prompt from 5 days before the licence expires. For the limited
			// licence, Buy Now opens the store and cancels this send; any other answer continues.
			if (lic.IsLimited())
			{
				if (DateTime.Now >= lic.pHWLicense.pExpirationDate.Subtract(new TimeSpan(5, 0, 0, 0)))
				{
					DialogResult result = MessageManager.Confirm(this.mParentWindow,
                        Blather.String("SendSecureDisabledInLimitedModeCaption"),
                        Blather.String("SendSecureDisabledInLimitedModeMessage", lic.pHWLicense.pFileSizeLimitInBytes),
                        Blather.String("MessageBuyNow"),
                        Blather.String("MessageDontBuy"));

					if (result == DialogResult.Yes)
					{
						WebStart.LaunchBrowser(Blather.String("TELVILIOStoreURL"));
						return;
					}
				}
			}
			else if (lic.IsTrial())
			{
				// A trial prompt also needs LastRun to be more than 12 hours old: a last run 13
				// hours ago prompts, while one 2 hours ago does not. Buy Now opens the store but
				// still continues sending.
				if (DateTime.Now >= lic.pHWLicense.pExpirationDate.Subtract(new TimeSpan(5, 0, 0, 0)) &&
					AddinPrefs.pSingle.LastRun.AddHours(12) < DateTime.Now)
				{
					DialogResult result = MessageManager.Confirm(this.mParentWindow,
                        Blather.String("TrialLicenseCaption"),
                        Blather.String("MessageTrialNotice", lic.pHWLicense.pDaysRemaining),
                        Blather.String("MessageBuyNow"),
                        Blather.String("MessageDontBuy"));

					if (result == DialogResult.Yes)
					{
						WebStart.LaunchBrowser(Blather.String("TELVILIOStoreURL"));

						AddinPrefs.pSingle.LastRun = DateTime.Now;
					}
				}
			}

			// RendererException is rethrown by ProcessSendSecure when attachment rendering fails,
			// and gets its own message here. Anything else is logged and shown with the exception
			// details.
			try
			{
				ProcessSendSecure();
			}
			catch (RendererException rendererEx)
			{
				// Add a more clear error message on why rendering failed, but still include the orininal error method of ex.Message

				MessageManager.LargeError (this.mParentWindow, Blather.String ("MessageFailedToRender"), new String[] {rendererEx.Message});
			}
			catch (System.Exception ex)
			{
				DebugLog.WriteLine("An exception occured:");
				DebugLog.WriteLine(ex.Message);
				MessageManager.Exception (this.mParentWindow, Blather.String ("OLAddinName"), ex.Message, ex);
			}

			// Reached after every path through ProcessSendSecure, including its errors. Stamping
			// LastRun here is what spaces out the trial prompt.
			MessageManager.PrintDialogClose();
			AddinPrefs.pSingle.LastRun = DateTime.Now;

			DebugLog.EndMethodEntry();
		}

		/// <summary>
		/// Saves the item first so the safe wrapper reads current content. The original HTML is
		/// kept for the template before the body is replaced.
		/// </summary>
		private void ProcessSendSecure()
		{
			DebugLog.BeginMethodEntry("ProcessSendSecure ()");
			LicenseClientAPI lic = LicenseClientAPI.pSingle;

			mMailItem.Save();
			SafeMailItemClass safemi = new SafeMailItemClass();
			safemi.Item = mMailItem;
			string originalBodyHTML = safemi.HTMLBody;

			if (safemi.Recipients.Count == 0)
			{
				DebugLog.WriteLine("No recipients - abort.");
				MessageManager.Error (this.mParentWindow, Blather.String ("OLAddinNoRecipients"));
				return;
			}

			string emailAddress = AddinUtil.GetSenderAddress(mMailItem);

			DebugLog.WriteLine("Author email address: {0}", emailAddress);

			IList recipients = AddinUtil.GetRecipients(mMailItem);
			IList bccRecipients = AddinUtil.GetBCCRecipients(mMailItem);

			// To is cleaned first, then BCC. Either prompt can cancel the whole send, and both
			// lists are edited in place before reaching the template.
			if (!CleanRecipients(recipients, false)) return;
			if (!CleanRecipients(bccRecipients, true)) return;

			// Get the attachments.

			ArrayList attachmentsToRender = new ArrayList();
			ArrayList attachmentsToPass = new ArrayList();
			ArrayList attachmentsECC = new ArrayList();

			// Attachments are split three ways. Existing .ecc files are kept to reattach
			// unchanged, .mso files are skipped, and the rest are sorted into renderable or
			// pass-through by FileInfoUtil.
			int attachmentCount = mMailItem.Attachments.Count;
			for (int i = 1; i <= attachmentCount; i++)
			{
				string attachmentPath = AddinUtil.GetAttachmentPath(mMailItem.Attachments[i]);
				if (attachmentPath.EndsWith(".ecc"))
				{
					attachmentsECC.Add (attachmentPath);
				}
				else if (attachmentPath.EndsWith(".mso"))
				{
					continue;
				}
				else
				{
					if (FileInfoUtil.IsRenderableFileType(attachmentPath))
					{
						attachmentsToRender.Add (attachmentPath);
					}
					else
					{
						attachmentsToPass.Add (attachmentPath);
					}
				}
			}

			// Existing .ecc files do not count as content to protect. If the user chooses to send
			// unencrypted, mSendComplete is set with the message untouched.
			if(attachmentsToRender.Count == 0 && attachmentsToPass.Count == 0 && (bool)this.mProperties["EncryptMessageBody"] == false)
			{
				DialogResult dr = MessageManager.Confirm(this.mParentWindow, Blather.String("OLAddinPointlessSendSecureCaption"), Blather.String("OLAddinPointlessSendSecureMessage"), Blather.String("OLAddinSendUnencryptedButton"), Blather.String("OLAddinCancelSendButton"));
				if(dr != DialogResult.Yes)
					return;
				this.mSendComplete = true;
				return;
			}

			// These attachment objects are captured before anything is added, so the delete loop
			// below removes only the originals and never the new .ecc.
			ArrayList originalAttachments = new ArrayList();

			// Capture attachments before we change them in OBA.
			for (int i = 1; i <= attachmentCount; i++)
			{
				originalAttachments.Add(mMailItem.Attachments[i]);
			}

			// 1. Render email to an ECC file.
			string emailECCFile = "";

			if((bool)this.mProperties["EncryptMessageBody"])
			{
				emailECCFile = Path.GetFullPath(AddinUtil.GetTempECCPath() + Blather.String("OLAddinMessageName"));
				// Saving the body is tried up to 6 times, 100 ms apart. The counter runs 0 to 5,
				// and a failure at 5 rethrows to BeginSendSecure. The returned path replaces
				// emailECCFile, so later steps use whatever path SaveEmailBody chose.
				int renderAttempts = 0;
				while (true)
				{
					try
					{
						emailECCFile = AddinUtil.SaveEmailBody(mMailItem, emailECCFile);
						break;
					}
					catch
					{
						if (renderAttempts >= 5) 
							throw;
					}
					Thread.Sleep (100);
					renderAttempts++;
				}

				DebugLog.WriteLine("Email body path: {0}", emailECCFile);
			}
			else
			{
				DebugLog.WriteLine("Do not emcrypt email body, don't need to do anything with the body");
			}

			// 2. Check to see if the author's email address is valid.
			if (!lic.HasEmailAlias(emailAddress, true))
			{
				DebugLog.WriteLine("No match for author email address could be found!");
				DebugLog.WriteLine("Prompting user for new email address.");

				string message = "You do not have a license for the email address: " + emailAddress + Environment.NewLine +
					"You must have a valid email license to create an ECC file." + Environment.NewLine +
					"Please select an email address from the list of valid licenses on this system and continue." + Environment.NewLine + Environment.NewLine;

				IList aliases = lic.pAllAliasNames;
				//finally give the user a chance to select a new email address
				string newEmailAddress = MessageManager.SelectAddress (this.mParentWindow, message, aliases);
				if(newEmailAddress == string.Empty)
					return;
				else
				{
					emailAddress = newEmailAddress;
					DebugLog.WriteLine("Author email address is now: {0}", newEmailAddress);
				}
			}

			// 3. Check is the author's email address is valid and approved.
			if(!VerifyAlias(emailAddress))
			{
				MessageManager.Error (this.mParentWindow, Blather.String("OLAddinAliasRevokedCaption"), Blather.String("OLAddinAliasRevokedMessage"));
				return;
			}

			// 4. Check if there are ECC files attached.
			if(attachmentsECC.Count > 0)
			{
				DialogResult dr = MessageManager.Confirm (this.mParentWindow, Blather.String("OLAddinAttachedECCs"));
				if(dr != DialogResult.Yes)
					return;
			}

			// If this is a limited version, we need to do some additional checks:

			// 1. If there are any attachments, we have to warn the user that they will be dropped
			//    if they continue the process.
			// 2. We need to check the file size of the email body,
			//    to ensure that it is under the size limit.
			if(LicenseClientAPI.pSingle.IsLimited())
			{
				if (attachmentsToRender.Count > 0 || attachmentsToPass.Count > 0 || attachmentsECC.Count > 0)
				{
					DialogResult result = MessageManager.Confirm(this.mParentWindow, Blather.String ("OLAddinLimitedNoAttachmentsCaption"), Blather.String("OLAddinLimitedNoAttachments",
						LicenseClientAPI.pSingle.GetFileSizeLimitInKilobytes() ), Blather.String("MessageBuyNow"), Blather.String("MessageDontBuy"));

					if (result != DialogResult.OK)
						return;

					attachmentsToRender.Clear();
					attachmentsToPass.Clear();
					attachmentsECC.Clear();
				}
				
				if((bool)this.mProperties["EncryptMessageBody"] && LicenseClientAPI.pSingle.IsLimited())
				{
					// Compares the saved body file in bytes against the limit. For example, a
					// 1,200,000-byte body against a 1,048,576-byte limit stops the send after the
					// message.
					FileInfo emailECCFileInfo = new FileInfo(emailECCFile);
					long fileLength = emailECCFileInfo.Length;
					if (fileLength > LicenseClientAPI.pSingle.GetFileSizeLimitInBytes())
					{
						MessageManager.Confirm(this.mParentWindow, Blather.String("OLAddinLimitedEmailOverSizeLimitCaption"), Blather.String("OLAddinLimitedEmailOverSizeLimit", LicenseClientAPI.pSingle.GetFileSizeLimitInBytes()), Blather.String("MessageBuyNow"), Blather.String("MessageDontBuy"));
						return;
					}
				}
			}
			
			RMCCustomTemplate template = null;
			template = new RMCCustomTemplate();
			template.CreateRMC(emailAddress, Blather.String("OLAddinAuthorsGroup"), Blather.String("OLAddinRecipientsGroup"));
			template.AddRecipients(recipients, bccRecipients);
			
			// Determine how to handle certs.
			// AllowServerKey == true, OK to use server if we don't have the cert
			// AllowServerKey == false, try looking up some, or Cancel (Yes, No, or Cancel)
			bool allowServer = TaceoPrefs.pSingle.AllowServerKey;
            
			// Prompts when server keys are disallowed and certs are missing for the To list or
			// the BCC list.
			if (!allowServer
				 && (!CertBundle.ContainsCertsForAll(recipients)
				 || !CertBundle.ContainsCertsForAll(bccRecipients)))
			{
				// Do the Yes/No shuffle.
				DialogResult diagResult = MessageManager.ExtendedConfirm(this.mParentWindow, Blather.String("KeyServerCaption"), Blather.String("KeyServerAddNotice"), false);

				if (diagResult == DialogResult.Cancel)
					return;

				allowServer = (DialogResult.Yes == diagResult);
			}        

			// Renderable files come first, then pass-through files. Existing .ecc files are left
			// out because they are reattached unchanged later.
			ArrayList allAttachments = new ArrayList();
			allAttachments.AddRange (attachmentsToRender);
			allAttachments.AddRange (attachmentsToPass);

			// We are about to kick off processing, which can take quite a bit of time.

			ModalPrintProgress pp = ModalPrintProgress.ConstructFromOutlook (this.mParentWindow.Handle);
			pp.Open();


			if((bool)this.mProperties["EncryptMessageBody"])
			{
				// Dates in the body file are only processed when the current region is US. If that
				// throws ApplicationException, Yes continues with the file as it is and No stops.
				if (System.Globalization.RegionInfo.CurrentRegion.ToString() == "US")
				{
					DateTime current1 = DateTime.Now;
					DebugLog.WriteLine(current1.ToShortTimeString() + ": Finished Rendering Attachments.  Fixing Dates in original email");
					try
					{
						AddinUtil.FixDates(emailECCFile);
					}
					catch(ApplicationException)
					{
						DialogResult result = MessageManager.Confirm(this.mParentWindow, Blather.String ("OLAddinFixDatesErrorCaption"), Blather.String ("OLAddinFixDatesErrorMessage"), Blather.String ("OLAddinFixDatesErrorYesButton"), Blather.String ("OLAddinFixDatesErrorNoButton"));

						if(result == DialogResult.No)
						{
							return;
						}
					}
				}
				DateTime current2 = DateTime.Now;
				DebugLog.WriteLine(current2.ToShortTimeString() + "Filling in from field");
				AddinUtil.SetAuthor(emailECCFile, emailAddress);
			}

			if((bool)this.mProperties["EncryptMessageBody"])
			{
				// Print the main message to the template.
				try
				{
					// When a decoded .ecc is loaded in mEditor, as when replying to protected
					// mail, its thread goes in with the main message. An empty list is used
					// otherwise.
					template.AddMainMessage (emailECCFile, originalBodyHTML, this.mEditor == null ? new ArrayList() : aRMCTemplate.GetThreadFromECC(this.mEditor));
				}
				catch
				{
					DebugLog.WriteLine("Error while printing main message. Canceling send");
					return;
				}
			}

			DateTime currentRenderingTime = DateTime.Now;
			DebugLog.WriteLine(currentRenderingTime.ToShortTimeString() + ": Starting To Render Attachments");
			// Process the attachments if we are using the full version.
			
			if (!LicenseClientAPI.pSingle.IsLimited())
			{
				try
				{
					// Print the attachments to the template.
					template.AddAttachments(Blather.String("OLAddinAttachmentsFolder"), allAttachments, null);
				}
				catch (RendererException)
				{
					DebugLog.WriteLine("Error while rendering attachments. Canceling send");
					throw;
				}
				catch
				{
					DebugLog.WriteLine("Error while printing attachments. Canceling send");
					return;
				}
			}

			pp.Close();
            
			// Deletes every original attachment, including .ecc files, which are added back from
			// their saved paths further down.
			foreach(object a in originalAttachments)
			{
				Microsoft.Office.Interop.Outlook.Attachment originalAttachment = a as Microsoft.Office.Interop.Outlook.Attachment;
				if(originalAttachment != null)
				{
					try
					{
						originalAttachment.Delete();
					}
					catch
					{
						// this exception doesn't appear to be fatal, so tell the user only once
						if (!mDeleteToast)
							MessageManager.Error(this.mParentWindow, Blather.String("OLAddinAttachmentDeleteErrorCaption"), Blather.String("OLAddinAttachmentDeleteErrorMessage"));
						mDeleteToast = true;
					}
				}
			}
            
			DateTime current3 = DateTime.Now;
			ZalraRio.DebugLog.WriteLine (current3.ToShortTimeString() + ": Email added, all rendering stuff completed");

			// Finish setting the security information for the ECC.
			template.SetTimingRights((DateTime)this.StartDate, (DateTime)this.EndDate, "No Rights", this.GetTemplateName(), "No Rights");

			// Set the security information for the ECC.
			template.SetRights((bool)this.mProperties["ViewRights"], (bool)this.mProperties["PrintRights"], (bool)this.mProperties["ExtractRights"]);

			// The file name drops the last four characters of the OLAddinEmailECCName text and
			// adds " - ", a yyMMddHHmmss stamp and ".ecc". For a text of "Secure.ecc", that gives
			// "Secure - " followed by 12 digits and ".ecc".
			String partitionTime = " - " + DateTime.Now.ToString ("yyMMddHHmmss") + ".ecc";
			String emailECCName = Blather.String ("OLAddinEmailECCName");
			emailECCName = emailECCName.Substring (0, emailECCName.Length - 4);
			string eccPath = AddinUtil.GetTempECCPath();
			eccPath +=  emailECCName + partitionTime;
			// Write the ECC file.
			DebugLog.WriteLine ("Saving RMC: {0}", eccPath);

			MessageManager.StartProgressMeter(this.mParentWindow.Handle, "DefaultProgressMessage");
			int SavedRMC = 0;
			// Saving follows the same 6-attempt pattern as the body save. Each retry rebuilds the
			// path from the current time, so retries more than a second apart get a new name.
			while(true)
			{
				try
				{
					template.SaveRMC(eccPath, allowServer);
					break;
				}
				catch
				{
					if (SavedRMC >= 5) 
						throw;
				}
				eccPath = AddinUtil.GetTempECCPath ();
				partitionTime = " - " + DateTime.Now.ToString ("yyMMddHHmmss") + ".ecc";
				eccPath +=  emailECCName + partitionTime;
				Thread.Sleep (100);
				SavedRMC++;
			}

			// Delete the tempfile we created for the email.
			if((bool)this.mProperties["EncryptMessageBody"])
			{
				DebugLog.WriteLine("Deleting rendered email.");
				try
				{
					File.Delete(emailECCFile);
				}
				catch
				{
					// for the moment we don't care if this fails.
				}
			}

			// Missing.Value fills the optional COM arguments of Attachments.Add.
			object mo = System.Reflection.Missing.Value;
            
			// Attach the ECC to the email.
			DebugLog.WriteLine("Attaching RMC: {0}", eccPath);

			mMailItem.Attachments.Add(eccPath, mo, mo, mo);
            
			foreach (string eccFilePath in attachmentsECC)
			{
				DebugLog.WriteLine("Attaching ECC: {0}", eccFilePath);
				mMailItem.Attachments.Add(eccFilePath, mo, mo, mo);
			}


			// Reset the Email body to point at the ECC.
			if((bool)this.mProperties["EncryptMessageBody"])
			{
				string htmlBody = AddinUtil.EmailMessageBody(
					AddinUtil.GetSenderName (),
					AddinUtil.GetSenderAddress(null),
					this.mProperties,
					allAttachments.Count,
					mMailItem.Subject);

				mMailItem.HTMLBody = htmlBody;
			}
			else
			{
				string newBody = mMailItem.Body + Environment.NewLine + Environment.NewLine + ZalraRio.Blather.String("OLAddinGetTaceoHere") + " " + ZalraRio.Blather.String("OLAddinGetTaceoLink");
				mMailItem.Body = newBody;
			}
            
			DebugLog.WriteLine("Sending mail.");
			// mSendComplete is set only when the full path has run.
			mMailItem.Save();
            
			mSendComplete = true;

			DebugLog.EndMethodEntry();
		}

		#endregion Send Secure Content

		#region Decode Methods

        /// <summary>
        /// Each .ecc attachment is saved to a temp file, but only the first one loads into mEditor;
        /// later ones reuse it. Count is read again on every loop pass, so attachments added by
        /// FixAttachments are examined as well. When the container author differs from the
        /// partition files' author, FixAttachments adds the extracted files.
        /// </summary>
        public void DecodeSecureContentOpened()
        {
            if (mMailItem.Attachments.Count > 0)
            {
                for (int i = 1; i <= mMailItem.Attachments.Count; i++)
                {
                    Microsoft.Office.Interop.Outlook.Attachment curr = mMailItem.Attachments[i];
                    if (curr.FileName.EndsWith(".ecc"))
                    {
                        // Save the ECC, get the Thread from the ECC, and replace the body.
                        string eccTempFile = System.IO.Path.GetTempFileName();
                        curr.SaveAsFile(eccTempFile);

                        // We load the ECC once, then store the editor, because this will cause the message to 
                        // get rescheduled in the Message queue to a new instantiation, by changing the body.
                        if (mEditor == null)
                        {
                            mEditor = aRMCTemplate.GetECCFromString(eccTempFile);
                        }

                        string ECCFile = aRMCTemplate.GetThreadHTMLFromECC(mEditor);

                        if (ECCFile != null)
                        {
                            mMailItem.HTMLBody = ECCFile;
                            mMailItem.HTMLBody = ECCFile;
                        }

                        // Compare author to see if we need to rework the attached files.

                        if (mEditor != null)
                        {
                            if (mEditor.pContainer.pAuthor.pEmailAddress != mEditor.pContainer.pPartitions.pFiles.pAuthor.pEmailAddress)
                            {
                                FixAttachments();
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Extracts mEditor's contents to a folder; an empty path or a missing folder means there
		/// is nothing to add. The queue starts from the folder's subdirectories, so only files
		/// below them are considered, walked breadth-first.
		/// </summary>
		public void FixAttachments()
		{
            string FixAttachmentsECCfilePath = aRMCTemplate.ExtractElementsFromECC(mEditor);

			if (FixAttachmentsECCfilePath == string.Empty || !Directory.Exists(FixAttachmentsECCfilePath))
			{
				// The attachments were already in the mail item, so we have no need to add them.
				return;
			}

			// Snapshot of the attachments taken before any additions, so files attached during
			// this walk are not compared against each other.
			ArrayList attachmentNameList = new ArrayList ();
			for (int i = 1; i <= mMailItem.Attachments.Count; i ++)
			{
				attachmentNameList.Add (mMailItem.Attachments[i]);
			}
			object mo = System.Reflection.Missing.Value;
			Queue dirQueue = new Queue (Directory.GetDirectories(FixAttachmentsECCfilePath));
			while (dirQueue.Count > 0)
			{
				string currDir = dirQueue.Dequeue() as string;
				string[] dirFileList = Directory.GetFiles (currDir);
				// Add any files not in attachmentNameList
				foreach (string currFilePath in dirFileList)
				{
					bool add = false;
					foreach (object olAttach in attachmentNameList)
					{
						Microsoft.Office.Interop.Outlook.Attachment currAttachment 
							= olAttach as Microsoft.Office.Interop.Outlook.Attachment;
						// A file counts as attached when its full path ends with an attachment's
						// file name. add becomes true on a match, and the file is attached only
						// when it stays false.
						if (currFilePath.EndsWith (currAttachment.FileName)) // If the file is already attached, we don't need to add it.
						{
							add = true;
							break;
						}
					}

					if (!add)
					{
						// filename not found
						mMailItem.Attachments.Add (currFilePath, mo, mo, mo);
					}
				}

				// Add the subdirs for searching.
				string[] subdirList = Directory.GetDirectories (currDir);
				foreach (string currDirPath in subdirList)
				{
					dirQueue.Enqueue (currDirPath);
				}
			}
		}

		/// <summary>
		/// The sender and subject are HTML-encoded, so "A &amp; B" becomes "A &amp;amp; B". The
		/// rights text is inserted as given, and the sent time uses the current culture's long date
		/// and time formats.
		/// </summary>
		public string BuildHeader (string from, string subject, DateTime sent, string rights)
		{
			// Outlook is the ony one that needs this.
			// We are going to define our own subelements for this forward/reley header thing.

			// "Original "
			// "From: "
			// "Sent: "
			// "Subject: "
			StringBuilder originalEmailHeader = new StringBuilder();
			originalEmailHeader.Append ("<br><hr><b>Original Taceo Mail</b><br>");
			originalEmailHeader.Append ("<b>From:</b> ");
			originalEmailHeader.Append (System.Net.WebUtility.HtmlEncode(from));
			originalEmailHeader.Append ("<br><b>Sent:</b> ");
			originalEmailHeader.Append (sent.ToLongDateString() + ' ' + sent.ToLongTimeString());
			originalEmailHeader.Append ("<br><b>Subject:</b> ");
			originalEmailHeader.Append (System.Net.WebUtility.HtmlEncode(subject));
			originalEmailHeader.Append ("<br><b>Rights:</b> ");
			originalEmailHeader.Append (rights);
			originalEmailHeader.Append ("<br><br>");

			return originalEmailHeader.ToString();
		}

		/// <summary>
		/// Reads the item saved by the reply and forward handlers. Each .ecc on it is saved and
		/// decoded through mEditor (loaded once), and the new item's body becomes the header plus
		/// the thread HTML. The method returns true only if some .ecc produced thread HTML.
		/// </summary>
		public bool DecodeSecureContentReply()
		{
			bool success = false;

			MailItem replyToMailItem = OutlookState.Singleton.ReplyToItem;

			if (replyToMailItem != null)
			{
				if (replyToMailItem.Attachments.Count > 0)
				{
					for (int i = 1; i <= replyToMailItem.Attachments.Count; i++)
					{
						Microsoft.Office.Interop.Outlook.Attachment curr = replyToMailItem.Attachments[i];
						if (curr.FileName.EndsWith(".ecc"))
						{
							// Save the ECC, get the Thread from the ECC, and replace the body.
							string eccTempFile = System.IO.Path.GetTempFileName();
							curr.SaveAsFile(eccTempFile);

							// We load the ECC once, then store the editor, because this will cause the message to 
							// get rescheduled in the Message queue to a new instantiation, by changing the body.
							if (mEditor == null)
							{
								mEditor = aRMCTemplate.GetECCFromString(eccTempFile);
							}

							string ECCFile = aRMCTemplate.GetThreadHTMLFromECC(mEditor);
                            
							if (ECCFile != null)
							{                            
								SafeMailItemClass safeReplyToMailItem = new SafeMailItemClass();
								safeReplyToMailItem.Item = replyToMailItem;
								string originalEmailHeader = this.BuildHeader (
									safeReplyToMailItem.SenderName,
									replyToMailItem.Subject,
									replyToMailItem.SentOn,
									aRMCTemplate.GetRightsStringFromECC(mEditor));
                                
								StringBuilder eccFileHTML = new StringBuilder();
								eccFileHTML.Append ("<br><br>");
								eccFileHTML.Append (originalEmailHeader);
								eccFileHTML.Append (ECCFile);
								string htmlBody = eccFileHTML.ToString();

								mMailItem.HTMLBody = htmlBody;
								mMailItem.HTMLBody = htmlBody;
								success = true;
							}
							// On a forward, the first .ecc on the new item that deletes
							// successfully is removed, and the files extracted from mEditor are
							// added back through FixAttachments.
							if (OutlookState.Singleton.IsForward)
							{
								// If this is a forward, we need to remove the old attachments.
								ArrayList deletables = new ArrayList();
								for (int j = 1; j <= mMailItem.Attachments.Count; j++)
								{
									deletables.Add (mMailItem.Attachments[j]);
								}
								// Delete the old ECC file,
								foreach (object attach in deletables)
								{
									Microsoft.Office.Interop.Outlook.Attachment attachment = attach as Microsoft.Office.Interop.Outlook.Attachment;
									if (attachment != null && attachment.FileName.ToLower().EndsWith(".ecc"))
									{
										try
										{
											attachment.Delete();
											break;
										}
										catch
										{
										}
									}
								}
								// Fix the remaining attachments.
								FixAttachments();
							}
						}
					}
				}
				// Finally clear the reply property
				OutlookState.Singleton.ReplyToItem = null;
			}
			return success;
		}

		#endregion Decode Methods #

		#region Internal Methods

		/// <summary>
		/// Create the Taceo Message command bar in this inspector.
		/// </summary>
		/// <param name="app"></param>
		private void InitializeToolbar(Microsoft.Office.Interop.Word.Application app)
		{
			// Moving to AddinMailItem to manage potentially two
			if (this.mAddinCommandBar == null)
			{
				if (app != null)
				{
					app.CustomizationContext = ((Microsoft.Office.Interop.Word._Application)app).ActiveDocument;
				}
				this.mAddinCommandBar = new AddinCommandBar (this.mInspector);

				this.UpdateControls();
				this.mFinishedInitialize = true;
			}
		}

		#endregion Internal Methods

		#region Verify Methods

		/// <summary>
		/// Returns false when the alias is missing or the server rejects its status. An invalid
		/// alias is activated from the server's certified user. A verified alias returns true;
		/// otherwise a verification request built from the alias, hardware ID, public key and
		/// password hash is sent and recorded. Any change is persisted with UpdateAliases before
		/// returning, and the result is true only if the response is signed.
		/// </summary>
		private bool VerifyAlias (string authorEmail)
		{
			bool writeBack = false;
			LicenseClientAPI lic = LicenseClientAPI.pSingle;
			LicenseRegistrationClient lrc = new LicenseRegistrationClient();
			AsymmetricKeyPairRSA akp = new AsymmetricKeyPairRSA ();

			UserEmailAlias email = lic.GetUserEmailAlias (authorEmail, true);

			if (email == null)
			{
				// This case should never get hit anymore.
				// We should never get this far without an email address,
				// and early on requested a new email address.
				// This is an Error condition.
				return false;
			}

			if (!email.IsValid())
			{
				// send CertifiedUser to server, if it works, it returns a signed CU
				CertifiedUser certUser = lrc.CheckAliasStatus (email.pCertifiedUser, akp);

				if (certUser == null)
				{
					return false;
				}

				// update cl file
				// this should automatically set the status to valid
				email.Activate (certUser);
				writeBack = true;
			}

			// now we should be valid, check to see if we are verified
			if (email.IsVerified())
			{
				// we are verified so lets return true
				if (writeBack)
				{
					// we just flipped something, we need to update
					lic.UpdateAliases ();
				}
				return true;
			}

			// not verifed, let's build up an alias and send to server!
			AliasVerification av = new AliasVerification (email.pEmailAddress, email.pCertifiedUser.pHardwareID,
				email.pCertifiedUser.pPublicKey, DateTime.Now, LicenseClientAPI.pSingle.pHWLicense.PasswordHash);

			AliasVerification signedAlias = lrc.VerifyAlias (av, akp);

			email.Verify (signedAlias);
			writeBack = true;

			if (signedAlias.IsSigned())
			{
				// we have verified this with the server, yay!
				if (writeBack)
				{
					// We just flipped something, we need to update!
					lic.UpdateAliases ();
				}
				return true;
			}

			if (writeBack)
			{
				lic.UpdateAliases ();
			}
			// we are not valid and we are not verified
			// FAILURE CASE we definitely have a bad hardware ID or something bad happened with the server!
			return false;
		}

		#endregion Verify Methods #

		#region Util Methods

		/// <summary>
		/// With view and extract on, the text builds as "View, Export, ", and TrimEnd strips
		/// trailing commas and spaces to give "View, Export". With nothing on, the result is the
		/// empty string.
		/// </summary>
		private string GetTemplateName()
		{
			string name = "";
			if((bool)this.mProperties["ViewRights"])
			{
				name += "View, ";
			}
			if((bool)this.mProperties["PrintRights"])
			{
				name += "Print, ";
			}
			if((bool)this.mProperties["ExtractRights"])
			{
				name += "Export, ";
			}
			
			name = name.TrimEnd(", ".ToCharArray());

			int index = name.LastIndexOf(", ");

			return name;
		}
		/// <summary>
		/// Removes addresses that fail validation from the list in place, and steps i back so the
		/// element that shifted into place is checked. With Exchange in use, a bare name plus
		/// ExchangeExtention is appended at the end if valid, and the same loop later checks it. If
		/// anything was removed, Yes rewrites To or BCC as a "; "-joined list and resolves it,
		/// while any other answer returns false. With no bad entries, nothing changes and true is
		/// returned.
		/// </summary>
		private bool CleanRecipients(IList recips, bool bcc)
		{
			string annoyance = "";
			bool first = true;
			for(int i = 0; i < recips.Count; i++)
			{
				if(!EmailUtil.IsValidEmail(recips[i].ToString()))
				{
					if (TaceoLibPrefs.pSingle.UseExchange)
					{
						// Just assign the alias & test all over again
						string address = (string)recips[i];
						address += TaceoLibPrefs.pSingle.ExchangeExtention;
						if (EmailUtil.IsValidEmail (address))
						{
							recips.Add (address);
						}
					}
					if(first)
					{
						first = false;
						annoyance += recips[i].ToString();
					}
					else
					{
						annoyance += "; " + recips[i].ToString();
					}
					
					recips.Remove(recips[i]);
					i--;
				}
			}	
			if(!first)
			{
				DialogResult result = MessageManager.Confirm(this.mParentWindow, Blather.String("OLAddinBadMailTitle"), Blather.String("OLAddinMessageThereRBadAddresses") + annoyance, Blather.String("OLAddinSendWithBadAddsRemoved"), Blather.String("OLAddinCancelSendButton"));
				if(result == DialogResult.Yes)
				{
					first = true;
					string listify = "";

					for(int i = 0; i < recips.Count; i++)
					{
						if(first)
						{
							first = false;
							listify += recips[i].ToString();
						}
						else
						{
							listify += "; " + recips[i].ToString();
						}
					}
					// To or BCC is rewritten, matching the list being cleaned.
					if (bcc)
						mMailItem.BCC = listify;
					else
						mMailItem.To = listify;
					mMailItem.Recipients.ResolveAll();
					return true;
				}
				else
					return false;
			}

			else
				return true;
		}

		/// <summary>
		/// Wait for the event to become signaled and at no time do we stop pumping messages.
		/// </summary>
		/// <param name="nEvent">Event to wait for</param>
		/// <returns>True if the event was signaled, false otherwise.</returns>
		private bool WaitWithMsgLoop(int nEvent)
		{
			int ret = 0;
			tagMSG msg = new tagMSG();
			while (true)
			{
				ret = MsgWaitForMultipleObjects(1, ref nEvent, 0, 2000, QS_ALLINPUT);

				if (ret.Equals(WAIT_OBJECT_0))
					return true;

				if (!ret.Equals(WAIT_OBJECT_0 + 1))
					break;

				while (PeekMessage(ref msg, 0, 0, 0, PM_REMOVE) != 0)
				{
					TranslateMessage(ref msg);
					DispatchMessage(ref msg);
				}
			}
			return false;
		}
		#endregion Util Methods #

		#region Win32 default

		/// <summary>
		/// Handles and window handles are passed as int in these declarations.
		/// </summary>
		[DllImport("User32.dll", CharSet=CharSet.Auto)]
		private static extern int MsgWaitForMultipleObjects(int nCount, ref int pHandles, int fWaitAll, int dwMilliseconds, int dwWakeMask);

		[DllImport("user32")]
		private static extern int PeekMessage(ref tagMSG lpMsg, int hwnd, int wMsgFilterMin, int wMsgFilterMax, int wRemoveMsg);

		[DllImport("user32")]
		private static extern int DispatchMessage(ref tagMSG lpMsg);

		[DllImport("user32")]
		private static extern int TranslateMessage(ref tagMSG lpMsg);

		public struct tagPOINT
        
		{
			private int x;

			private int y;

		}

		/// <summary>
		/// Field order sets the memory layout that the user32 calls read and write through ref, so
		/// reordering or retyping fields changes what they see.
		/// </summary>
		public struct tagMSG
        
		{

			private IntPtr hwnd;

			private int lParam;

			private uint message;

			private tagPOINT pt;

			private uint time;

			private uint wParam;

		}
		#endregion
	}
}
