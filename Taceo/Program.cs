using System;
using System.IO;
using System.Windows.Forms;

using TELVILIO;
using TELVILIO.Taceo.Components.Splash;
using ZalraRio;

namespace TaceoProgram
{
	static class Program
	{
		/// <summary>
		/// Starts the desktop program: the libraries' initialisation behind the splash, then the
		/// main window, which opens a container file named on the command line.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();

			// A dialog shown during the inits hides the splash first (SplashScreen.HideNow).
			SplashScreen splash = new SplashScreen();
			TaceoSplash splashControl = new TaceoSplash();
			splash.ClientSize = splashControl.Size;
			splashControl.Dock = DockStyle.Fill;
			splash.Controls.Add(splashControl);
			splash.Show();
			splashControl.Start();
			Application.DoEvents();

			TaceoInit.Init();
			TaceoCommandLibInit.Init();
			DebugLog.Open();
			LicenseClientAPI.pSingle.Init();

			using (TELVILIO.Taceo.Taceo taceo = new TELVILIO.Taceo.Taceo())
			{
				splashControl.Stop();
				splash.Dispose();

				taceo.Shown += delegate
				{
					if (args.Length == 1 && File.Exists(args[0]))
						taceo.OpenEnvelope(args[0]);
					else if (args.Length > 0)
						MessageManager.CommandLineHelp(taceo);
				};
				Application.Run(taceo);
			}

			PrefMgr.pSingle.SavePrefs();
			DebugLog.Close();
		}
	}
}
