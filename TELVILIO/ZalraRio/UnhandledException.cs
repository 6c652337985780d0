using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message with the details of the exception behind it, and an OK button.
	/// </summary>
	public class UnhandledException : DialogForm
	{
		private System.Windows.Forms.TextBox m_txtDetails = ReadOnlyText("m_txtDetails", "", 64, 160, ScrollBars.Both);

		public UnhandledException()
		{
			m_txtDetails.WordWrap = false;
			Frame("UnhandledException", 480, 267, true, MessageLabel(12, 456, 48), m_txtDetails, OkButton(393, 232));
		}

		public void ShowException(IWin32Window owner, string caption, string message, Exception ex)
		{
			m_txtDetails.Text = (ex == null) ? "" : ex.ToString();
			ShowMessage(owner, caption, message);
		}
	}
}
