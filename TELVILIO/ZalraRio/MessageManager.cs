using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// MessageManager is a singleton class that is used to display messages to
	/// users in Taceo Gumshoe. Its methods are static and don't access any
	/// instance level variables.
	/// Use MessageManager.Error( this, message ) or UserError dlg = new UserError() then dlg.showError( this, message).
	/// </summary>
	public class MessageManager
	{
		/// <summary>
		/// Singleton instance of the Message Manager class
		/// </summary>
		private static readonly MessageManager mSingle = new MessageManager();
		/// <summary>
		/// Public accessor for the singleton instance
		/// </summary>
		public static MessageManager pSingle
		{
			get
			{
				return mSingle;
			}
		}

		/// <summary>
		/// Set as a side effect of constructing the singleton; LargeRightsDenial and RightsDenial
		/// read it through getImage, so those static methods rely on mSingle having been
		/// initialised first.
		/// </summary>
		private static ImageManager imgMgr;

		/// <summary>
		/// Class constructor - gets the ImageManager singleton instance.
		/// </summary>
		public MessageManager()
		{
			// Assigns a static field from an instance constructor, so every new MessageManager
			// overwrites imgMgr for all callers.
			imgMgr = ZalraRio.ImageManager.pSingle;
		}

		public static DialogResult Confirm( IWin32Window owner, string message )
		{
			return Confirm( owner, Blather.String( "ConfirmationCaption" ), message );
		}

		public static DialogResult Confirm(IWin32Window owner, string caption, string message)
		{
			return Confirm( owner, caption, message, null );
		}

		public static DialogResult Confirm(IWin32Window owner, string caption, string message, DialogResult[] dontSave)
		{
			return Confirm( owner, caption, message, dontSave, true );
		}

		public static DialogResult Confirm(IWin32Window owner, string caption, string message, bool allowDontShow)
		{
			return Confirm( owner, caption, message, null, allowDontShow );
		}

		/// <summary>
		/// Pop-up a yes/no confirmation message
		/// </summary>
		/// <param name="owner">Parent window</param>
		/// <param name="message">message to display</param>
		/// <returns> yes or no result as decided by the user</returns>
		private static DialogResult Confirm(
			IWin32Window owner,
			string caption,
			string message,
			DialogResult[] dontSave,
			bool allowDontShow )
		{
			return Confirm( owner, caption, message,
				Blather.String( "YesButton" ),
				Blather.String( "NoButton" ),
				dontSave, allowDontShow );
		}
	
		/// <summary>
		/// A yes/no question with its own button texts, offered without "don't show again".
		/// </summary>
		public static DialogResult Confirm( IWin32Window owner, string caption, string message,
			string yesButtonText, string noButtonText )
		{
			return Confirm( owner, caption, message, yesButtonText, noButtonText, null, false );
		}

		public static DialogResult Confirm( IWin32Window owner, string caption, string message,
			string yesButtonText, string noButtonText, 
			DialogResult[] dontSave, bool allowDontShow )
		{
			// Each dialog entry point stops the status window and hides the splash screen first,
			// so neither is left showing alongside the modal dialog.
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( YesNoConfirmation dlg2 = new YesNoConfirmation() )
			{
				// A null owner falls back to DefaultOwner, which may itself still be null.
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				// With no owner, or an owner form that is hidden, the dialog is made TopMost so it
				// cannot open behind other windows where the user would not see it.
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				// The dialog is disposed by the using block after this returns, so only the
				// returned DialogResult survives the call.
				return dlg2.showYesNoConfirmation( owner, caption, message,
					yesButtonText, noButtonText,
					dontSave, allowDontShow );
			}
		}

		public static void Error( IWin32Window owner, string message )
		{
			Error( owner, Blather.String( "ErrorMessageCaption" ), message );
		}

		public static void Error( IWin32Window owner, string caption, string message )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( UserError dlg2 = new UserError() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.showError( owner, caption, message  );
			}
		}

		public static void ErrorLink( IWin32Window owner, string message, string URL )
		{
			ErrorLink( owner, Blather.String( "ErrorMessageCaption" ), message, URL, URL );
		}

		public static void ErrorLink( IWin32Window owner, string caption, string message, string URL )
		{
			ErrorLink( owner, caption, message, URL, URL );
		}

		public static void ErrorLink( IWin32Window owner, string caption, string message, string linkText, string URL )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( UserErrorLink dlg2 = new UserErrorLink() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.ShowError( owner, caption, message, linkText, URL );
			}
		}

		/// <summary>
		/// Show a dialog box with an Ok button that will
		/// display to the user a detailed explanation of the
		/// given exception.
		/// </summary>
		public static void Exception( IWin32Window owner, string message, Exception ex )
		{
			Exception( owner, Blather.String( "ExceptionMessageCaption" ), message, ex );
		}

		public static void Exception( IWin32Window owner, string caption, string message, Exception ex )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( UnhandledException dlg2 = new UnhandledException() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.ShowException( owner, caption, message, ex );
			}
		}

		public static DialogResult ExtendedConfirm( IWin32Window owner, string message )
		{
			return ExtendedConfirm( owner, Blather.String( "ConfirmationCaption" ), message );
		}

		public static DialogResult ExtendedConfirm(IWin32Window owner, string caption, string message)
		{
			return ExtendedConfirm( owner, caption, message, null );
		}

		public static DialogResult ExtendedConfirm(IWin32Window owner, string caption, string message, bool allowDontShow)
		{
			return ExtendedConfirm( owner, caption, message, null, allowDontShow );
		}

		public static DialogResult ExtendedConfirm(IWin32Window owner, string caption, string message, DialogResult[] dontSave)
		{
			return ExtendedConfirm( owner, caption, message, dontSave, true );
		}

		/// <summary>
		/// Pop-up a yes/no confirmation message with a non-persistent Cancel button
		/// </summary>
		/// <param name="owner">Parent window</param>
		/// <param name="message">message to display</param>
		/// <returns> yes or no result as decided by the user</returns>
		private static DialogResult ExtendedConfirm(
			IWin32Window owner,
			string caption,
			string message,
			DialogResult[] dontSave,
			bool allowDontShow )
		{
			return ExtendedConfirm( owner, caption, message,
				Blather.String( "YesButton" ),
				Blather.String( "NoButton" ),
				Blather.String( "CancelButton" ),
				dontSave, allowDontShow );
		}

		public static DialogResult ExtendedConfirm( IWin32Window owner, string caption, string message,
			string yesButtonText, string noButtonText, string cancelButtonText,
			DialogResult[] dontSave, bool allowDontShow )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( YesNoCancel dlg2 = new YesNoCancel() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				return dlg2.showYesNoCancel( owner, caption, message, yesButtonText, noButtonText, cancelButtonText,
					dontSave, allowDontShow );
			}
		}

		/// <summary>
		/// Display the given message in a dialog along with the passed in 
		/// list of items.
		/// </summary>
		public static void LargeError( IWin32Window owner, string message, string[] errInfo )
		{
			LargeError( owner, Blather.String( "ErrorMessageCaption" ), message, errInfo );
		}
		public static void LargeError( IWin32Window owner, string caption, string message, string[] errInfo )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( LargeUserError dlg2 = new LargeUserError() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.showLargeUserError( owner, caption, message, errInfo );
			}
		}
	
		public static void CommandLineHelp( IWin32Window owner )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( CommandLineArgsHelp dlg2 = new CommandLineArgsHelp() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.showCommandLineArgsHelp( owner );
			}
		}

		public static void LargeRightsDenial( IWin32Window owner, 
			string message, string[] errInfo )
		{
			LargeRightsDenial( owner, DeniedImage.genericDenied,
				Blather.String( "MessageRightsFailCaption" ), message, errInfo );

		}

		/// <summary>
		/// Shows a multi-item dialog with a custom image
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="image"></param>
		/// <param name="message"></param>
		/// <param name="caption"></param>
		/// <param name="errInfo"></param>
		public static void LargeRightsDenial( IWin32Window owner,
			DeniedImage image, string caption,
			string message, string[] errInfo )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( MultiItemRightsDenial dlg2 = new MultiItemRightsDenial() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.ShowLargeDenied( owner, imgMgr.getImage( image ),
					caption, message, errInfo );
			}
		}

		/// <summary>
		/// Show a dialog box with an Ok button
		/// </summary>
		/// <param name="owner">Parent window</param>
		/// <param name="message">message to display</param>
		public static void Notify( IWin32Window owner, string message )
		{
			Notify( owner, Blather.String( "NotificationCaption" ), message );
		}

		public static void Notify( IWin32Window owner, string message, string caption )
		{
			Notify( owner, message, caption, true );
		}

		/// <summary>
		/// Show a dialog box with an Ok button
		/// with or without a "don't show again" option
		/// </summary>
		/// <param name="owner">Parent window</param>
		/// <param name="message">message to display</param>
		public static void Notify( IWin32Window owner, string caption, string message, bool allowDontShow )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( Notification dlg2 = new Notification() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.showNotification( owner, caption, message, allowDontShow );
			}
		}
		/// <summary>
		/// Clear all "don't show again" prefs
		/// </summary>
		public static void ClearPrefs()
		{
			TaceoCommandLibPrefs.pSingle.ClearDontShowAgain();
		}

		private static PrintProgressDialog print = null;

		public PrintProgressDialog pPrintDialog
		{
			get { return print; }
		}

		/// <summary>
		/// Shared fallback owner for every dialog when the caller passes null; PrintDialog also
		/// casts it to Form, so it must be a Form or null there.
		/// </summary>
		public static IWin32Window DefaultOwner;

		public static void PrintDialog( IWin32Window owner )
		{
			PrintDialog( owner, Blather.String( "PrintProgressCaption" ) );
		}

		/// <summary>
		/// Only one print dialog exists at a time; a second call while one is open reuses it and
		/// clears its canceled flag instead of opening another.
		/// </summary>
		public static void PrintDialog( IWin32Window owner, string document )
		{
			if ( print == null )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}

				// Unlike the other dialogs, a null owner is not tolerated here: if both owner and
				// DefaultOwner are null, owner.Handle throws.
				print = new PrintProgressDialog( owner.Handle, document );
				// The TopMost rule here applies only to a hidden owner form, not to a missing
				// owner as in the other dialogs.
				if ( print != null && owner is Form && !((Form) owner).Visible )
				{
					print.TopMost = true;
				}
				// The hard cast throws InvalidCastException if DefaultOwner is set to a window
				// that is not a Form.
				print.OwnerForm = (Form)DefaultOwner;
				print.Display( owner );
			}
			else
			{
				print.Canceled = false;
			}
		}

		/// <summary>
		/// Safe to call repeatedly; clearing print lets the next PrintDialog call build a fresh
		/// dialog.
		/// </summary>
		public static void PrintDialogClose()
		{
			if ( print != null )
			{
				print.Die();
				print = null;
			}
		}

		private static ProgressDialog progress = null;

		[Obsolete("Use MessageManager.StartProgressMeter(IntPtr ownerHwnd) instead", true)]
		public static void startProgressMeter( IntPtr ownerHwnd )
		{
			StartProgressMeter( ownerHwnd, "DefaultProgressCaption", "DefaultProgressMessage" );
		}

		public static void StartProgressMeter( IntPtr ownerHwnd, string message )
		{
			StartProgressMeter( ownerHwnd, "DefaultProgressCaption", message );
		}

		public static void StartProgressMeter( IntPtr ownerHwnd, string caption, string message )
		{
			// Finishes any work the progress manager is tracking and pumps pending messages before
			// the new progress dialog is created.
			ProgressMgr.pSingle.FinishWork();
			Application.DoEvents();

			// caption and message are lookup keys passed to Blather.String, not display text; for
			// example "DefaultProgressCaption" is the key used by default. The previous
			// ProgressDialog reference is overwritten without being closed here.
			progress = new ProgressDialog( ownerHwnd,
				Blather.String( caption ),
				Blather.String( message ) );
		}

		[Obsolete("Use MessageManager.StartProgressMeter(Form ownerForm) instead", true)]
		public static void startProgressMeter( Form ownerForm )
		{
			StartProgressMeter( ownerForm, "SaveProgressCaptionStart", "SaveProgressMessageStart" );
		}

		public static void StartProgressMeter( Form ownerForm, string message )
		{
			StartProgressMeter( ownerForm, "DefaultProgressCaption", message );
		}

		public static void StartProgressMeter( Form ownerForm, string caption, string message )
		{
			ProgressMgr.pSingle.FinishWork();
			Application.DoEvents();

			// Same as the window-handle overload, but owned by a Form; caption and message are
			// again string keys.
			progress = new ProgressDialog( ownerForm,
				Blather.String( caption ),
				Blather.String( message ) );
		}

		public static void RightsDenial( IWin32Window owner, 
			string message )
		{
			RightsDenial( owner, DeniedImage.genericDenied,
				Blather.String( "MessageRightsFailCaption" ), message );

		}

		/// <summary>
		/// Shows a rights denial using a custom icon
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="image"></param>
		/// <param name="message"></param>
		/// <param name="caption"></param>
		public static void RightsDenial( IWin32Window owner,
			DeniedImage image, string caption, string message )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( RightsDenied dlg2 = new RightsDenied() )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				dlg2.ShowDenied( owner, imgMgr.getImage( image ), caption, message );
			}
		}

		/// <summary>
		/// Show a dialog that asks the user to pick between multiple email
		/// addresses associated with a TACEO account.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="text"></param>
		public static string SelectAddress( IWin32Window owner, string text, System.Collections.IList ValidAddresses )
		{
			StatusWindow.Stop();
			SplashScreen.HideNow();

			using ( LicensePrompt dlg2 = new LicensePrompt( text, ValidAddresses ) )
			{
				if ( owner == null )
				{
					owner = DefaultOwner;
				}
				if ( owner == null || owner is Form && !((Form) owner).Visible )
				{
					dlg2.TopMost = true;
				}

				// The return value of ShowDialog is ignored; the outcome is read from dlg2.Result
				// instead.
				dlg2.ShowDialog( owner );

				// Any result other than OK, including closing the window, yields string.Empty
				// rather than null.
				if ( dlg2.Result == DialogResult.OK )
					return dlg2.SelectedEmailAddress;
				else
					return string.Empty;
			}
		}
	}
}
