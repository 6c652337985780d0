using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Modeless progress meter: shown when created, it follows ProgressMgr's work and closes
	/// itself when the work finishes. Creating a new one closes the one before.
	/// </summary>
	public class ProgressDialog : DialogForm
	{
		private static ProgressDialog mCurrent = null;

		private System.Windows.Forms.ProgressBar m_pbProgress = Place(new ProgressBar(), "m_pbProgress", 12, 52, 296, 20);

		/// <summary>
		/// Only a window of this program can own the dialog; over another program's window
		/// (Outlook's) it is shown unowned.
		/// </summary>
		public ProgressDialog(IntPtr ownerHwnd, string caption, string message)
			: this(caption, message)
		{
			Open(Control.FromHandle(ownerHwnd));
		}

		public ProgressDialog(Form ownerForm, string caption, string message)
			: this(caption, message)
		{
			Open(ownerForm);
		}

		private ProgressDialog(string caption, string message)
		{
			Frame("ProgressDialog", 320, 84, false, MessageLabel(12, 296, 32), m_pbProgress);
			Text = caption;
			m_lblMessage.Text = message;
		}

		private void Open(Control owner)
		{
			if (mCurrent != null)
			{
				mCurrent.Finish(null, null);
			}
			mCurrent = this;
			ProgressMgr.pSingle.OnUpdate += new ProgressMgr.ProgressEventHandler(Progress);
			ProgressMgr.pSingle.OnFinish += new ProgressMgr.ProgressEventHandler(Finish);

			if (owner != null)
			{
				Show(owner.TopLevelControl);
			}
			else
			{
				Show();
			}
			Refresh();
		}

		private void Progress(object meter, ProgressMgr.ProgressEventArgs args)
		{
			m_pbProgress.Value = (int)(args.pScalar * m_pbProgress.Maximum);
			m_pbProgress.Refresh();
		}

		private void Finish(object meter, ProgressMgr.ProgressEventArgs args)
		{
			ProgressMgr.pSingle.OnUpdate -= new ProgressMgr.ProgressEventHandler(Progress);
			ProgressMgr.pSingle.OnFinish -= new ProgressMgr.ProgressEventHandler(Finish);
			if (mCurrent == this)
			{
				mCurrent = null;
			}
			Close();
			Dispose();
		}
	}
}
