using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message over a list of the items it concerns, and an OK button.
	/// </summary>
	public class LargeUserError : DialogForm
	{
		private System.Windows.Forms.ListBox m_lstInfo = ItemList("m_lstInfo", 80);

		public LargeUserError()
		{
			Frame("LargeUserError", 400, 231, true, MessageLabel(12, 376, 64), m_lstInfo, OkButton(313, 196));
		}

		public void showLargeUserError(IWin32Window owner, string caption, string message, string[] errInfo)
		{
			m_lstInfo.Items.AddRange(errInfo);
			ShowMessage(owner, caption, message);
		}
	}
}
