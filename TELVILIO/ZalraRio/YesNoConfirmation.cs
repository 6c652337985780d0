using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Yes / No question with an optional "don't show again" box. A remembered answer is kept in
	/// TaceoCommandLibPrefs under the message and the answer, and is returned without showing the
	/// dialog while the caller allows it.
	/// </summary>
	public class YesNoConfirmation : DialogForm
	{
		protected System.Windows.Forms.Button m_btnYes = NewButton("m_btnYes", "", DialogResult.Yes, 233, 116, 0);
		protected System.Windows.Forms.Button m_btnNo = NewButton("m_btnNo", "", DialogResult.No, 314, 116, 1);
		protected System.Windows.Forms.CheckBox m_chkDontShow = DontShowBox(3);

		public YesNoConfirmation()
		{
			AcceptButton = m_btnYes;
			CancelButton = m_btnNo;
			Frame("YesNoConfirmation", 400, 176, false, MessageLabel(12, 376, 96), m_btnYes, m_btnNo, m_chkDontShow);
		}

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

			m_chkDontShow.Visible = allowDontShow;
			DialogResult result = ShowMessage(owner, caption, message);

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
