using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message with the details of the exception behind it, and an OK button.
	/// </summary>
	public class UnhandledException : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.TextBox m_txtDetails;
		private System.Windows.Forms.Button m_btnOK;

		public UnhandledException()
		{
			InitializeComponent();
			m_btnOK.Text = Blather.String("OKButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_txtDetails = new System.Windows.Forms.TextBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(456, 48);
			this.m_txtDetails.Location = new System.Drawing.Point(12, 64);
			this.m_txtDetails.Multiline = true;
			this.m_txtDetails.Name = "m_txtDetails";
			this.m_txtDetails.ReadOnly = true;
			this.m_txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.m_txtDetails.Size = new System.Drawing.Size(456, 160);
			this.m_txtDetails.TabIndex = 1;
			this.m_txtDetails.WordWrap = false;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(393, 232);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(480, 267);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_txtDetails);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UnhandledException";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public void ShowException(IWin32Window owner, string caption, string message, Exception ex)
		{
			Text = caption;
			m_lblMessage.Text = message;
			m_txtDetails.Text = (ex == null) ? "" : ex.ToString();
			ShowDialog(owner);
		}
	}
}
