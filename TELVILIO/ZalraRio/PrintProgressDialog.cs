using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Modeless window shown while documents are rendered by printing. Its Cancel button asks
	/// PrintProgressMgr to cancel the print job, which the renderer checks between pages.
	/// </summary>
	public class PrintProgressDialog : DialogForm
	{
		private System.Windows.Forms.Button m_btnCancel;
		private bool m_bCanceled = false;
		private Form m_objOwnerForm = null;

		/// <summary>
		/// Set once the user has pressed Cancel; clearing it lets the user cancel again.
		/// </summary>
		public bool Canceled
		{
			get { return m_bCanceled; }
			set
			{
				m_bCanceled = value;
				m_btnCancel.Enabled = !value;
			}
		}

		/// <summary>
		/// The form that gets the focus back when the dialog goes away.
		/// </summary>
		public Form OwnerForm
		{
			get { return m_objOwnerForm; }
			set { m_objOwnerForm = value; }
		}

		/// <summary>
		/// The dialog is owned by the window given to Display; document is its caption.
		/// </summary>
		public PrintProgressDialog(IntPtr hOwner, string document)
		{
			m_btnCancel = NewCancelButton(233, 60, 0);
			m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			Frame("PrintProgressDialog", 320, 95, false, MessageLabel(12, 296, 40), m_btnCancel);
			Text = document;
			m_lblMessage.Text = Blather.String("PrintProgressMessage");
		}

		/// <summary>
		/// Shows the dialog without waiting. Only a window of this program can own it; over
		/// another program's window (Outlook's) it is shown unowned.
		/// </summary>
		public void Display(IWin32Window owner)
		{
			Control ownerControl = (owner == null) ? null : Control.FromHandle(owner.Handle);
			if (ownerControl != null)
			{
				Show(ownerControl.TopLevelControl);
			}
			else
			{
				Show();
			}
			Refresh();
		}

		public void Die()
		{
			Close();
			Dispose();
			if (m_objOwnerForm != null)
			{
				m_objOwnerForm.Activate();
			}
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			Canceled = true;
			PrintProgressMgr.pSingle.CancelPrintJob();
		}
	}
}
