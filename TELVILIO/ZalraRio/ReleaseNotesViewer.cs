using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Shows the release notes from the string table, with a Close button.
	/// </summary>
	public class ReleaseNotesViewer : DialogForm
	{
		private ReleaseNotesViewer()
		{
			Frame("ReleaseNotesViewer", 480, 355, true,
				ReadOnlyText("m_txtNotes", Blather.String("ReleaseNotesText"), 12, 300, ScrollBars.Vertical),
				ClosingButton("m_btnClose", "CloseButton", 393, 320));
			Text = Blather.String("ReleaseNotesTitle");
		}

		public static void Display(IWin32Window owner)
		{
			using (ReleaseNotesViewer viewer = new ReleaseNotesViewer())
			{
				viewer.ShowDialog(owner);
			}
		}
	}
}
