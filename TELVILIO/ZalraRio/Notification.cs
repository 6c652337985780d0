using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// A message with an OK button and, where the caller allows it, a "don't show again" box; a
	/// message the user chose not to see again is kept in TaceoCommandLibPrefs and skipped.
	/// </summary>
	public class Notification : DialogForm
	{
		private System.Windows.Forms.CheckBox m_chkDontShow = DontShowBox(1);

		public Notification()
		{
			Frame("Notification", 400, 176, true, MessageLabel(12, 376, 96), OkButton(314, 116), m_chkDontShow);
		}

		public void showNotification(IWin32Window owner, string caption, string message, bool allowDontShow)
		{
			TaceoCommandLibPrefs prefs = TaceoCommandLibPrefs.pSingle;
			if (allowDontShow && prefs.GetDontShowAgain(message))
			{
				return;
			}

			m_chkDontShow.Visible = allowDontShow;
			ShowMessage(owner, caption, message);

			if (allowDontShow && m_chkDontShow.Checked)
			{
				prefs.SetDontShowAgain(message);
			}
		}
	}
}
