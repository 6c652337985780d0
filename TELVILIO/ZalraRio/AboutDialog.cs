using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// The product's name, the version of this library and the copyright notice, with an OK
	/// button.
	/// </summary>
	public class AboutDialog : DialogForm
	{
		public AboutDialog()
		{
			Frame("AboutDialog", 320, 135, true,
				NewLabel("m_lblProduct", Blather.String("AboutDialogProductName"), 12, 12, 296, 20),
				NewLabel("m_lblVersion", Blather.String("AboutDialogVersion") + " "
					+ typeof(AboutDialog).Assembly.GetName().Version.ToString(), 12, 36, 296, 20),
				NewLabel("m_lblCopyright", Blather.String("AboutDialogCopyright"), 12, 60, 296, 32),
				OkButton(233, 100));
			Text = Blather.String("AboutDialogTitle");
		}
	}
}
