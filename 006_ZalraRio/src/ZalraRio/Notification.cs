using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// A message with an OK button and, where the caller allows it, a "don't show again" box; a
	/// message the user chose not to see again is kept in TaceoCommandLibPrefs and skipped.
	/// </summary>
	public class Notification : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.CheckBox m_chkDontShow;

		public Notification()
		{
			InitializeComponent();
			m_btnOK.Text = Blather.String("OKButton");
			m_chkDontShow.Text = Blather.String("DontShowAgainCheckbox");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_chkDontShow = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(376, 96);
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(314, 116);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.m_chkDontShow.Location = new System.Drawing.Point(12, 148);
			this.m_chkDontShow.Name = "m_chkDontShow";
			this.m_chkDontShow.Size = new System.Drawing.Size(376, 20);
			this.m_chkDontShow.TabIndex = 1;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(400, 176);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_chkDontShow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Notification";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public void showNotification(IWin32Window owner, string caption, string message, bool allowDontShow)
		{
			TaceoCommandLibPrefs prefs = TaceoCommandLibPrefs.pSingle;
			if (allowDontShow && prefs.GetDontShowAgain(message))
			{
				return;
			}

			Text = caption;
			m_lblMessage.Text = message;
			m_chkDontShow.Visible = allowDontShow;
			ShowDialog(owner);

			if (allowDontShow && m_chkDontShow.Checked)
			{
				prefs.SetDontShowAgain(message);
			}
		}
	}
}
