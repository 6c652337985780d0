using System;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using BackgroundCopyManager;
using System.Reflection;
using ZalraRio;

namespace TELVILIO
{
	public class AutoUpdater
	{
		public enum UpdateResult { NoUpdateAvailable, UpdateExists, TooNewToUpdate, Failed };
		public delegate void UpdateCheckCallback (UpdateResult ur);
		public enum UpdateRate { Never, EveryXDays, Now };
		public static readonly string ManifestFileLocation = Blather.String("ManifestFileLocation");
		public static readonly string BootstrapLocation = Application.StartupPath + "/TaceoHelper.exe";
		public static readonly string LocalInstallerLocation = Path.GetTempPath() + Blather.String("LocalInstallerName") + ".msi";
		public static readonly string TempBootstrapperLocation = Path.GetTempPath() + "TaceoHelper.exe";
		public static readonly int XMLSupportedVersion = 1;
	    protected static Version CurrentVersion = Assembly.GetAssembly(typeof(AutoUpdater)).GetName().Version;
		protected static bool tooNewToUpdate = false;
		protected static Version latestVersion = new Version(0,0,0,0);
		protected static string url=string.Empty;
		protected static string jobTitle = string.Empty;
		protected static string jobDescription = string.Empty;
		protected static string message = string.Empty;
		protected static BitsManager bm = null;
		protected static Thread updateThread = null;
		protected static UpdateCheckCallback uccThread = null;
		public static Guid CurrentlyRunningBitJob = Guid.Empty;
		public static UpdateRate Rate = UpdateRate.Never;
		public static DateTime LastUpdateCheck = DateTime.MinValue;
		public static int CheckUpdatesEveryXDays = 7;
		/// <summary>
		/// Called after a check finds a new update.
		/// </summary>
		public static event EventHandler UpdateFound = null;
		/// <summary>
		///	Called if there is an error downloading the installer.
		/// </summary>
		public static event EventHandler ErrorFromDownload = null;
		/// <summary>
		///	Called if the installer finishes downloading successfully.
		/// </summary>
		public static event EventHandler InstallDownloaded = null;
		/// <summary>
		/// Exposes the BITSManager.OnTransfer event.
		/// </summary>
		public static event BitsManager.TransferHandler InstallTransfer
		{
			add
			{
				if (bm != null)
				{
					bm.OnTransfer+=value;
				}
			}
			remove
			{
				if (bm != null)
				{
					bm.OnTransfer-=value;
				}
			}
		}
		/// <summary>
		/// Is there an update to be had available on the server?  This is set
		/// after a check for updates, which is done at app start, or by invoking
		/// one of the CheckForUpdate methods.
		/// </summary>
		public static bool UpdateAvailable
		{
			get
			{
				if (latestVersion == new Version(0,0,0,0))
				{
					return false;
				}
				return CurrentVersion<latestVersion;
			}
		}
		/// <summary>
		/// Returns whether the version is out of date, but we can't do
		/// the update because the repository is newer than we can adapt to.
		/// </summary>
		public static bool TooNewToUpdate
		{
			get
			{
				return tooNewToUpdate;
			}
		}
		/// <summary>
		/// Has an update installer been downloaded and is ready to go?
		/// </summary>
		public static bool InstallAvailable
		{
			get
			{
				return (CurrentlyRunningBitJob == Guid.Empty) && (File.Exists(LocalInstallerLocation));
			}
		}
		/// <summary>
		/// Returns the version of the latest version of the software that
		/// available for download.  Not valid unless UpdateAvailable is true.
		/// </summary>
		public static Version LatestVersion
		{
			get
			{
				return latestVersion;
			}
		}
		/// <summary>
		/// Returns the URL of the installer.  Not valid unless UpdateAvailable is true.
		/// </summary>
		public static string Url
		{
			get
			{
				return url;
			}
		}
		/// <summary>
		/// Returns the message to display to the user in the installer,
		/// for example the changelog.  Not valid unless UpdateAvailable is true.
		/// </summary>
		public static string Message
		{
			get
			{
				return message;
			}
		}
		static AutoUpdater()
		{
			bm = new BitsManager();
			bm.OnTransfer += new BitsManager.TransferHandler(BitsManagerOnTransfer);
			bm.OnError += new BitsManager.ErrorHandler(BitsManagerOnError);
		}
		/// <summary>
		/// Cleans up the temporary bootstrapper application that was used to
		/// facilitate updating the program.  Safe to call even if no update was done.
		/// </summary>
		public static void CleanUpFromUpdate()
		{
			try
			{
				File.Delete(TempBootstrapperLocation);
			}
			catch {}
		}
		/// <summary>
		/// Checks for an update and passes the result to the given callback.
		/// </summary>
		/// <param name="ucc">Callback that receives the result, or null.</param>
		public static void AsyncCheckForUpdate (UpdateCheckCallback ucc)
		{
			uccThread = ucc;

			AsyncCaller();
		}
		protected static void AsyncCaller ()
		{
			UpdateResult ur = CheckForUpdateNow();
			if (uccThread!=null)
			{
				uccThread(ur);
				uccThread=null;
			}
			try
			{
				updateThread=null;
			}
			catch{}
		}
		/// <summary>
		/// This checks to see if there's an update available, synchronously.
		/// Returns all the information in this class's static members.
		/// </summary>
		public static UpdateResult CheckForUpdateNow ()
		{
			XmlDocument manifest = new XmlDocument();
			manifest.XmlResolver = null;
			// Grab the updates manifest.
			try
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				using (XmlReader reader = XmlReader.Create(ManifestFileLocation, settings))
				{
					manifest.Load(reader);
				}
			}
			catch (WebException)
			{
				latestVersion = new Version(0,0,0,0);
				return UpdateResult.Failed;
			}
			catch (XmlException)
			{
				latestVersion = new Version(0,0,0,0);
				return UpdateResult.Failed;
			}
			catch (Exception)
			{
				latestVersion = new Version(0,0,0,0);
				return UpdateResult.Failed;
			}
	
			XmlNode updateNode;
			XmlAttribute versionAttribute;

			// Check to see that we can handle this version of the manifest XML file.
			try
			{
				updateNode = manifest["Update"];
				versionAttribute = updateNode.Attributes["V"];
				if (int.Parse(versionAttribute.Value) > XMLSupportedVersion)
				{
					// Need a newer version of the update program to handle this file.
					latestVersion = new Version(0,0,0,0);
					return UpdateResult.TooNewToUpdate;
				}
				latestVersion = new Version(updateNode["Version"].InnerText);
				url = updateNode["Url"].InnerText;
				message = updateNode["Message"].InnerText;
				jobTitle = updateNode["JobTitle"].InnerText;
				jobDescription = updateNode["JobDescription"].InnerText;
			}
			catch (Exception)
			{
				// Doesn't appear to be in in correct format.
				latestVersion = new Version(0,0,0,0);
				return UpdateResult.Failed;
			}
	
			LastUpdateCheck = DateTime.Today;

			if (UpdateAvailable)
			{
				OnUpdateFound();
			}

			if (UpdateAvailable)
			{
				return UpdateResult.UpdateExists;
			}
			else
			{
				return UpdateResult.NoUpdateAvailable;
			}
		}
		/// <summary>
		/// Does a check for an update in the Rate member's setting.
		/// </summary>
		public static void StartupUpdateCheck()
		{
			CheckForCompletedBitJobs();
			if (Rate == UpdateRate.Now || (Rate == UpdateRate.EveryXDays && LastUpdateCheck.AddDays(CheckUpdatesEveryXDays)<=DateTime.Now))
			{
				AsyncCheckForUpdate(null);
			}
		}
		protected static void CheckForCompletedBitJobs()
		{
			if (CurrentlyRunningBitJob == Guid.Empty)
			{
				return;
			}

			BitsJob job = bm.GetJob(CurrentlyRunningBitJob);
			if (job == null || job.Status == BitsJob.JobStatus.Error || job.Status == BitsJob.JobStatus.Cancelled)
			{
				CurrentlyRunningBitJob = Guid.Empty;
			}
			else
			{
				job.Start();
			}
		}
		/// <summary>
		/// Begins the download of the update.  Will raise events if there's an issue.
		/// </summary>
		public static void StartDownload()
		{
			if (!UpdateAvailable)
			{
				return;
			}

			if (InstallAvailable)
			{
				// Installer already downloaded - just delete it, it's easier than checking whether it's the correct version.
				try
				{
					File.Delete(LocalInstallerLocation);
				}
				catch (Exception)
				{
					// Hey, at least we tried!
				}
			}

			// Create the BITS job
			BitsJob job = bm.CreateJob(jobTitle);
			job.AddFile(url, LocalInstallerLocation);
			job.DisplayName = jobTitle;
			job.Description = jobDescription;
			CurrentlyRunningBitJob = job.Id;
			job.Start();
		}
		/// <summary>
		/// Begins the process of installing the update.  By default the install is
		/// run silently and waits until the host application exits to begin
		/// the upgrade process.
		/// </summary>
		public static bool StartInstall()
		{
			if (!InstallAvailable)
			{
				return false;
			}
			// Copy the bootstrap program to a temporary directory - protects against
			// the inability to overwrite it while it's running.
			try
			{
				File.Copy(BootstrapLocation, TempBootstrapperLocation, true);
			}
			catch
			{
				return false;
			}
	
			// Run the bootstrap program with the host process id so it can wait for it to exit.
			// Give installer and program location.
			try
			{
				Process current = System.Diagnostics.Process.GetCurrentProcess();
				System.Diagnostics.Process.Start(TempBootstrapperLocation, current.Id.ToString() + " \"" + LocalInstallerLocation + "\" \"" + Application.StartupPath + "\"");
			}
			catch
			{
				return false;
			}
				return true;
		}
		private static void BitsManagerOnTransfer(BitsJob job, ulong bytes_transferred, ulong bytes_total)
		{
			if (job.Id != CurrentlyRunningBitJob)
			{
				// This is to protect the system from BITS jobs that we didn't start.
				return;
			}
			
			if (job.Status == BitsJob.JobStatus.Complete)
			{
				CurrentlyRunningBitJob = Guid.Empty;
				OnInstallDownloaded();
			}
		}
		private static void BitsManagerOnError(BitsJob job, int code, string message)
		{
			CurrentlyRunningBitJob = Guid.Empty;
			OnErrorFromDownload(); // indicates an error with the transfer
		}
		protected static void OnErrorFromDownload ()
		{
			if (ErrorFromDownload!=null)
			{
				ErrorFromDownload (null, EventArgs.Empty);
			}
		}
		protected static void OnUpdateFound ()
		{
			if (UpdateFound!=null)
			{
				UpdateFound (null, EventArgs.Empty);
			}
		}
		protected static void OnInstallDownloaded ()
		{
			if (InstallDownloaded!=null)
			{
				InstallDownloaded (null, EventArgs.Empty);
			}
		}
	}
}
