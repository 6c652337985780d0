using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Yes / No question with an optional "don't show again" box. A remembered answer is kept in
	/// TaceoCommandLibPrefs under the message and the answer, and is returned without showing the
	/// dialog while the caller allows it.
	/// </summary>
	public class YesNoConfirmation : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label m_lblMessage;
		protected System.Windows.Forms.Button m_btnYes;
		protected System.Windows.Forms.Button m_btnNo;
		protected System.Windows.Forms.CheckBox m_chkDontShow;

		public YesNoConfirmation()
		{
			InitializeComponent();
			m_chkDontShow.Text = Blather.String("DontShowAgainCheckbox");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_btnYes = new System.Windows.Forms.Button();
			this.m_btnNo = new System.Windows.Forms.Button();
			this.m_chkDontShow = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(376, 96);
			this.m_btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.m_btnYes.Location = new System.Drawing.Point(233, 116);
			this.m_btnYes.Name = "m_btnYes";
			this.m_btnYes.Size = new System.Drawing.Size(75, 23);
			this.m_btnYes.TabIndex = 0;
			this.m_btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.m_btnNo.Location = new System.Drawing.Point(314, 116);
			this.m_btnNo.Name = "m_btnNo";
			this.m_btnNo.Size = new System.Drawing.Size(75, 23);
			this.m_btnNo.TabIndex = 1;
			this.m_chkDontShow.Location = new System.Drawing.Point(12, 148);
			this.m_chkDontShow.Name = "m_chkDontShow";
			this.m_chkDontShow.Size = new System.Drawing.Size(376, 20);
			this.m_chkDontShow.TabIndex = 3;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnYes;
			this.CancelButton = this.m_btnNo;
			this.ClientSize = new System.Drawing.Size(400, 176);
			this.ControlBox = false;
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_btnYes);
			this.Controls.Add(this.m_btnNo);
			this.Controls.Add(this.m_chkDontShow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "YesNoConfirmation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public DialogResult showYesNoConfirmation(IWin32Window owner, string caption, string message,
			string yesButtonText, string noButtonText, DialogResult[] dontSave, bool allowDontShow)
		{
			m_btnYes.Text = yesButtonText;
			m_btnNo.Text = noButtonText;
			return ShowRemembered(owner, caption, message, dontSave, allowDontShow);
		}

		/// <summary>
		/// Yes and No can be remembered, except those listed in dontSave; any other result (Cancel)
		/// never is.
		/// </summary>
		protected DialogResult ShowRemembered(IWin32Window owner, string caption, string message,
			DialogResult[] dontSave, bool allowDontShow)
		{
			DialogResult[] answers = new DialogResult[] { DialogResult.Yes, DialogResult.No };
			TaceoCommandLibPrefs prefs = TaceoCommandLibPrefs.pSingle;
			if (allowDontShow)
			{
				foreach (DialogResult answer in answers)
				{
					if (prefs.GetDontShowAgain(DontShowName(message, answer)))
					{
						return answer;
					}
				}
			}

			Text = caption;
			m_lblMessage.Text = message;
			m_chkDontShow.Visible = allowDontShow;
			DialogResult result = ShowDialog(owner);

			if (allowDontShow && m_chkDontShow.Checked && Array.IndexOf(answers, result) >= 0
				&& (dontSave == null || Array.IndexOf(dontSave, result) < 0))
			{
				prefs.SetDontShowAgain(DontShowName(message, result));
			}
			return result;
		}

		private static string DontShowName(string message, DialogResult answer)
		{
			return message + "|" + answer.ToString();
		}
	}
}
