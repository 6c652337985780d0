/*
 * Opens a URL by running START through the COMSPEC command interpreter with no window, letting the
 * shell pick the handler.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ZalraRio
{
	public class WebStart
	{
		public static void LaunchBrowser( string url )
		{
			string safeUrl = ( url ?? "" ).Replace( "\"", "%22" );
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.WorkingDirectory = Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles );
			startInfo.FileName = Environment.GetEnvironmentVariable("COMSPEC");
			// The empty quoted string fills START's title slot, and the %22 replacement keeps the
			// URL inside its quoted argument.
			startInfo.Arguments = "/C START \"\" \"" + safeUrl + "\"";
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;
			Process startProcess = new Process();
			startProcess.StartInfo = startInfo;
			startProcess.Start();
		}
	}
}
