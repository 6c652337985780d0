/*
 * Shows the shared print progress dialog from MessageManager, owned either by the form that
 * contains a given control or by a raw window handle. Open shows the dialog and Close removes it;
 * when built from a form, Open disables that form until Close re-enables it.
 */
using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	public class ModalPrintProgress : TELVILIO.IModalPrintProgress
	{
		IntPtr hOwner;
		Form OwnerForm;


		public static ModalPrintProgress ConstructFromTaceo( Control AnyTaceoFormOrControl )
		{
			Form f = AnyTaceoFormOrControl.FindForm();

			return new ModalPrintProgress( f );
		}

		public static ModalPrintProgress ConstructFromOutlook( IntPtr hwndOwner )
		{
			return new ModalPrintProgress( hwndOwner );
		}

		private ModalPrintProgress( IntPtr hwndOwner )
		{
			hOwner = hwndOwner;
		}
		/// <summary>
		/// This tight coupling is good for SDK
		/// based print modals.
		/// </summary>
		/// <param name="OwnerForm"></param>
		private ModalPrintProgress( Form OwnerForm )
		{
			this.OwnerForm = OwnerForm;
		}

		public void Open()
		{
			if ( OwnerForm != null )
			{
				// MessageManager keeps one print dialog, so a second Open while it is showing only
				// clears its Canceled flag.
				ZalraRio.MessageManager.PrintDialog( new TELVILIO.Win32Window( OwnerForm.Handle ) );
				// prevent destruction of parent form 
				OwnerForm.Enabled = false;
			}
			else
			{
				ZalraRio.MessageManager.PrintDialog( new TELVILIO.Win32Window( hOwner ) );
			}
		}

		public void Close()
		{
			if ( OwnerForm != null )
			{
				// The owner form is enabled again before the dialog closes.
				OwnerForm.Enabled = true;
				OwnerForm.Activate();
			}
			
			ZalraRio.MessageManager.PrintDialogClose();
		}
	}
}
