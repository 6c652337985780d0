using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message with a link that opens a web page, and an OK button.
	/// </summary>
	public class UserErrorLink : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.LinkLabel m_lnkURL;
		private System.Windows.Forms.Button m_btnOK;
		private string m_strURL = "";

		public UserErrorLink()
		{
			InitializeComponent();
			m_btnOK.Text = Blather.String("OKButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_lnkURL = new System.Windows.Forms.LinkLabel();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(376, 80);
			this.m_lnkURL.Location = new System.Drawing.Point(12, 94);
			this.m_lnkURL.Name = "m_lnkURL";
			this.m_lnkURL.Size = new System.Drawing.Size(376, 16);
			this.m_lnkURL.TabIndex = 1;
			this.m_lnkURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkURL_LinkClicked);
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(314, 116);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(400, 151);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_lnkURL);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserErrorLink";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public void ShowError(IWin32Window owner, string caption, string message, string linkText, string URL)
		{
			Text = caption;
			m_lblMessage.Text = message;
			m_lnkURL.Text = linkText;
			m_strURL = URL;
			ShowDialog(owner);
		}

		private void m_lnkURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			WebStart.LaunchBrowser(m_strURL);
		}
	}
}
