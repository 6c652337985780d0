using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Modeless window shown while documents are rendered by printing. Its Cancel button asks
	/// PrintProgressMgr to cancel the print job, which the renderer checks between pages.
	/// </summary>
	public class PrintProgressDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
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
			InitializeComponent();
			Text = document;
			m_lblMessage.Text = Blather.String("PrintProgressMessage");
			m_btnCancel.Text = Blather.String("CancelButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(296, 40);
			this.m_btnCancel.Location = new System.Drawing.Point(233, 60);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 0;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 95);
			this.ControlBox = false;
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PrintProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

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
