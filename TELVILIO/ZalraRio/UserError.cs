using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message with an OK button.
	/// </summary>
	public class UserError : DialogForm
	{
		public UserError()
		{
			Frame("UserError", 400, 151, true, MessageLabel(12, 376, 96), OkButton(314, 116));
		}

		public void showError(IWin32Window owner, string caption, string message)
		{
			ShowMessage(owner, caption, message);
		}
	}
}
