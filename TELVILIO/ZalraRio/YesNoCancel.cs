/*
 * Adds Cancel to YesNoConfirmation's question; showYesNoCancel sets all three captions, then asks
 * through the shared ShowRemembered.
 */
using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// YesNoConfirmation with a third, Cancel button. Cancel is never remembered.
	/// </summary>
	public class YesNoCancel : YesNoConfirmation
	{
		private System.Windows.Forms.Button m_btnCancel = NewButton("m_btnCancel", "", DialogResult.Cancel, 314, 116, 2);

		public YesNoCancel()
		{
			// Yes and No each move one 81-pixel step left, from 233 and 314, so Cancel takes No's
			// old place at 314.
			this.m_btnYes.Location = new System.Drawing.Point(152, 116);
			this.m_btnNo.Location = new System.Drawing.Point(233, 116);
			this.Controls.Add(this.m_btnCancel);
			// Replaces the base's CancelButton, which was No, so Escape now gives Cancel.
			this.CancelButton = this.m_btnCancel;
			this.Name = "YesNoCancel";
		}

		public DialogResult showYesNoCancel(IWin32Window owner, string caption, string message,
			string yesButtonText, string noButtonText, string cancelButtonText,
			DialogResult[] dontSave, bool allowDontShow)
		{
			m_btnYes.Text = yesButtonText;
			m_btnNo.Text = noButtonText;
			m_btnCancel.Text = cancelButtonText;
			return ShowRemembered(owner, caption, message, dontSave, allowDontShow);
		}
	}
}
