using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// A rights denial over several items: the picture of the denied right, the message, the list
	/// of items, and an OK button.
	/// </summary>
	public class MultiItemRightsDenial : DialogForm
	{
		private System.Windows.Forms.PictureBox m_picDenied = DeniedPicture();
		private System.Windows.Forms.ListBox m_lstItems = ItemList("m_lstItems", 84);

		public MultiItemRightsDenial()
		{
			Frame("MultiItemRightsDenial", 400, 235, true, m_picDenied, MessageLabel(88, 300, 64), m_lstItems, OkButton(313, 200));
		}

		/// <summary>
		/// image may be null (ImageManager returns null when the picture cannot be loaded).
		/// </summary>
		public void ShowLargeDenied(IWin32Window owner, Image image, string caption, string message, string[] errInfo)
		{
			m_picDenied.Image = image;
			m_lstItems.Items.AddRange(errInfo);
			ShowMessage(owner, caption, message);
		}
	}
}
