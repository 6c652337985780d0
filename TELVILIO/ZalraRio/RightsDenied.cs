using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// A rights denial: the picture of the denied right beside the message, and an OK button.
	/// </summary>
	public class RightsDenied : DialogForm
	{
		private System.Windows.Forms.PictureBox m_picDenied = DeniedPicture();

		public RightsDenied()
		{
			Frame("RightsDenied", 400, 151, true, m_picDenied, MessageLabel(88, 300, 96), OkButton(313, 116));
		}

		/// <summary>
		/// image may be null (ImageManager returns null when the picture cannot be loaded).
		/// </summary>
		public void ShowDenied(IWin32Window owner, Image image, string caption, string message)
		{
			m_picDenied.Image = image;
			ShowMessage(owner, caption, message);
		}
	}
}
