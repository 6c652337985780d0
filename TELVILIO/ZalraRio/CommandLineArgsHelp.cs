using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Shows the program's command-line arguments, with an OK button.
	/// </summary>
	public class CommandLineArgsHelp : DialogForm
	{
		public CommandLineArgsHelp()
		{
			Frame("CommandLineArgsHelp", 480, 255, true,
				ReadOnlyText("m_txtHelp", Blather.String("CommandLineArgsHelpText"), 12, 200, ScrollBars.Vertical),
				OkButton(393, 220));
			Text = Blather.String("CommandLineArgsHelpCaption");
		}

		public void showCommandLineArgsHelp(IWin32Window owner)
		{
			ShowDialog(owner);
		}
	}
}
