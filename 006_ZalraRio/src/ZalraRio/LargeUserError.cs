using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message over a list of the items it concerns, and an OK button.
	/// </summary>
	public class LargeUserError : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.ListBox m_lstInfo;
		private System.Windows.Forms.Button m_btnOK;

		public LargeUserError()
		{
			InitializeComponent();
			m_btnOK.Text = Blather.String("OKButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_lstInfo = new System.Windows.Forms.ListBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(376, 64);
			this.m_lstInfo.HorizontalScrollbar = true;
			this.m_lstInfo.Location = new System.Drawing.Point(12, 80);
			this.m_lstInfo.Name = "m_lstInfo";
			this.m_lstInfo.Size = new System.Drawing.Size(376, 108);
			this.m_lstInfo.TabIndex = 1;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(313, 196);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(400, 231);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_lstInfo);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LargeUserError";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public void showLargeUserError(IWin32Window owner, string caption, string message, string[] errInfo)
		{
			Text = caption;
			m_lblMessage.Text = message;
			m_lstInfo.Items.AddRange(errInfo);
			ShowDialog(owner);
		}
	}
}
