using System;
using System.IO;
using System.Windows.Forms;

using TELVILIO;
using TELVILIO.Licensing;
using TELVILIO.Taceo.Components.Splash;
using ZalraRio;

namespace TaceoProgram
{
	static class Program
	{
		/// <summary>
		/// Starts the desktop program: the libraries' initialisation and the update check behind the
		/// splash, then, behind the alias check, the main window, which opens a container file named
		/// on the command line.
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

			// An update needs no alias: the last one's bootstrapper is removed and a new one looked for, as the
			// preferences say, before the alias check.
			TaceoPrefs prefs = TaceoPrefs.pSingle;
			AutoUpdater.Rate = prefs.UpdateRate;
			AutoUpdater.CheckUpdatesEveryXDays = prefs.UpdateDays;
			AutoUpdater.LastUpdateCheck = prefs.LastUpdateCheck;
			AutoUpdater.CurrentlyRunningBitJob = prefs.CurrentBitJob;
			AutoUpdater.UpdateFound += delegate { AutoUpdater.StartDownload(); };
			AutoUpdater.InstallDownloaded += delegate { AutoUpdater.StartInstall(); };
			AutoUpdater.CleanUpFromUpdate();
			AutoUpdater.StartupUpdateCheck();

			// Without a usable alias the program ends; with one, the check has started their validation.
			TELVILIO.Taceo.Taceo taceo = AliasValidator.AffirmUsableAliases() ? new TELVILIO.Taceo.Taceo() : null;
			splashControl.Stop();
			splash.Dispose();
			if (taceo != null)
			{
				taceo.Shown += delegate
				{
					if (args.Length == 1 && File.Exists(args[0]))
						taceo.OpenEnvelope(args[0]);
					else if (args.Length > 0)
						MessageManager.CommandLineHelp(taceo);
				};
				Application.Run(taceo);
				taceo.Dispose();
			}
			AliasValidator.EndValidation();

			prefs.UpdateRate = AutoUpdater.Rate;
			prefs.UpdateDays = AutoUpdater.CheckUpdatesEveryXDays;
			prefs.LastUpdateCheck = AutoUpdater.LastUpdateCheck;
			prefs.CurrentBitJob = AutoUpdater.CurrentlyRunningBitJob;
			PrefMgr.pSingle.SavePrefs();
			DebugLog.Close();
		}
	}
}
