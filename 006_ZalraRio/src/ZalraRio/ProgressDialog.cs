using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Modeless progress meter: shown when created, it follows ProgressMgr's work and closes
	/// itself when the work finishes. Creating a new one closes the one before.
	/// </summary>
	public class ProgressDialog : System.Windows.Forms.Form
	{
		private static ProgressDialog mCurrent = null;

		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.ProgressBar m_pbProgress;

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
			InitializeComponent();
			Text = caption;
			m_lblMessage.Text = message;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_pbProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(296, 32);
			this.m_pbProgress.Location = new System.Drawing.Point(12, 52);
			this.m_pbProgress.Name = "m_pbProgress";
			this.m_pbProgress.Size = new System.Drawing.Size(296, 20);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(320, 84);
			this.ControlBox = false;
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_pbProgress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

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
