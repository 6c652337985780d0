/*
 * Runs the installer's custom action programs in child processes and checks what they leave on
 * disk, in Mono's registry folders and in the log written by the Windows tools on PATH. Each test
 * makes a Sandbox, a fresh temp folder whose subfolders the child's environment points at. Run
 * starts the program under unshare with /usr overlaid by the sandbox's usr folder, so writes under
 * /usr land beneath Root/usr, where Usr finds them. Disposing the sandbox deletes the whole tree.
 * The tests check exit codes too: 0 from the Taceo action, 1 from the cleanup and shortcuts
 * actions on their switches, 255 on an unknown switch.
 */
using System;
using System.Diagnostics;
using System.IO;
using TELVILIO;
using Xunit;

namespace Security.Tests
{
	// The installer custom actions run as the installer runs them: as processes, with the Windows
	// tool stand-ins (stubs/WindowsTools) on PATH. Temp, local application data, home and Mono's
	// registry point into a temp folder; Mono's machine-wide folder (CommonApplicationData is
	// /usr/share) is a private overlay on /usr, so nothing lands in the real /usr.
	public class CustomActionTests
	{
		/// <summary>The Windows tool stand-ins' folder, in the repository above the test's output folder.</summary>
		internal static string WindowsTools
		{
			get
			{
				// BaseDirectory ends with a slash, so the trim is needed or GetDirectoryName would
				// only drop that slash and the walk up would not move.
				string repo = AppDomain.CurrentDomain.BaseDirectory;
				while (!File.Exists(Path.Combine(repo, "Security.sln")))
					repo = Path.GetDirectoryName(repo.TrimEnd('/'));
				return Path.Combine(repo, "stubs", "WindowsTools");
			}
		}

		/// <summary>
		/// One sandbox per test; it lives in a using block so its folder goes even when an
		/// assertion fails.
		/// </summary>
		class Sandbox : IDisposable
		{
			/// <summary>
			/// The "N" format gives 32 hex digits without hyphens, so each sandbox has its own
			/// folder name.
			/// </summary>
			public readonly string Root = Path.Combine(Path.GetTempPath(), "ca-" + Guid.NewGuid().ToString("N"));

			public Sandbox()
			{
				// usr and work are the overlay's upper and work folders and must exist before the
				// mount; the others receive the child's temp, home, local data and registry.
				foreach (string d in new string[] { "usr", "work", "tmp", "home", "local", "registry" })
					Directory.CreateDirectory(Path.Combine(Root, d));
			}

			public void Dispose() { Directory.Delete(Root, true); }

			/// <summary>
			/// CreateDirectory leaves an existing folder as it is and returns its info, so Dir
			/// serves both to make and to look up a folder.
			/// </summary>
			public string Dir(string name) { return Directory.CreateDirectory(Path.Combine(Root, name)).FullName; }

			// where a path under /usr written by a run lands
			public string Usr(string path) { return Path.Combine(Root, "usr") + path.Substring("/usr".Length); }

			public string ToolsLog { get { return Path.Combine(Root, "tools.log"); } }

			/// <summary>
			/// unshare -m gives the child its own mount namespace, so the overlay is seen only by
			/// this process tree; exec replaces the shell with mono, so the exit code returned is
			/// the program's own.
			/// </summary>
			public int Run(string program, params string[] args)
			{
				string bin = AppDomain.CurrentDomain.BaseDirectory;
				ProcessStartInfo psi = new ProcessStartInfo("unshare");
				psi.Arguments = "-m sh -c 'mount -t overlay overlay -o lowerdir=/usr,upperdir=$CA_ROOT/usr,workdir=$CA_ROOT/work /usr && exec mono \"$0\" \"$@\"' "
					+ Path.Combine(bin, program) + " " + string.Join(" ", args);
				psi.UseShellExecute = false;
				psi.EnvironmentVariables["CA_ROOT"] = Root;
				// The tools folder goes first on PATH so its ngen.exe and cacls.exe are found
				// ahead of any others.
				psi.EnvironmentVariables["PATH"] = WindowsTools + ":" + Environment.GetEnvironmentVariable("PATH");
				psi.EnvironmentVariables["WINDOWS_TOOLS_LOG"] = ToolsLog;
				psi.EnvironmentVariables["MONO_IOMAP"] = "all";
				// Mono then names no runtime folder, so "<runtime folder>ngen.exe" is ngen.exe on PATH
				psi.EnvironmentVariables["CSC_SDK_PATH_DISABLED"] = "1";
				// Mono keeps its registry in folders under this path, which the tests read and
				// seed directly.
				psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "registry");
				psi.EnvironmentVariables["TMPDIR"] = Path.Combine(Root, "tmp");
				psi.EnvironmentVariables["TEMP"] = Path.Combine(Root, "tmp");
				psi.EnvironmentVariables["HOME"] = Path.Combine(Root, "home");
				psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Root, "local");
				using (Process p = Process.Start(psi))
				{
					// There is no timeout: a program that hangs stalls the test.
					p.WaitForExit();
					return p.ExitCode;
				}
			}
		}

		[Fact]
		public void TaceoCustomActionStartsNgenOnListedAssembliesOrAsksForARepairAfterAPendingRename()
		{
			using (Sandbox s = new Sandbox())
			{
				string folder = s.Dir("install");
				File.WriteAllText(Path.Combine(folder, "Taceo.exe"), "");
				File.WriteAllText(Path.Combine(folder, "TaceoLib.dll"), "");
				// The licence must already exist under /usr so that the action grants access to
				// it.
				string licence = s.Usr(HWLicense.GetLicenseFileName());
				Directory.CreateDirectory(Path.GetDirectoryName(licence));
				File.WriteAllText(licence, "");

				Assert.Equal(0, s.Run("TaceoCustomAction.exe", folder + "/setup.msi", "{PRODUCT}"));
				// The logged paths use a backslash after the folder, and the licence path stays as
				// it appears under /usr.
				Assert.Equal(new string[] {
					"ngen.exe /silent " + folder + "\\Taceo.exe",
					"ngen.exe /silent " + folder + "\\TaceoLib.dll",
					"cacls.exe " + HWLicense.GetLicenseFileName() + " /E /P Users:F" }, File.ReadAllLines(s.ToolsLog));

				// Mono's registry: a key is a folder (lower case), its values sit in values.xml
				string machine = Path.Combine(s.Root, "registry", "LocalMachine");
				// The pending rename of the installed library makes the next run request a repair
				// on restart in place of running the tools.
				string runOnce = Directory.CreateDirectory(Path.Combine(machine, "software/microsoft/windows/currentversion/runonce")).FullName;
				string session = Directory.CreateDirectory(Path.Combine(machine, "system/currentcontrolset/control/session manager")).FullName;
				File.WriteAllText(Path.Combine(session, "values.xml"), "<values><value name=\"PendingFileRenameOperations\" type=\"string-array\">"
					+ "<string>\\??\\C:\\Program Files\\Taceo\\TaceoLib.dll</string><string/></value></values>");
				// Deleting the log lets the second run prove it started no tools at all.
				File.Delete(s.ToolsLog);

				Assert.Equal(0, s.Run("TaceoCustomAction.exe", folder + "/setup.msi", "{PRODUCT}"));
				string values = File.ReadAllText(Path.Combine(runOnce, "values.xml"));
				Assert.Contains("<value name=\"TaceoRestart\"", values);
				Assert.Contains("msiexec.exe /fp {PRODUCT} /passive</value>", values);
				Assert.False(File.Exists(s.ToolsLog));
			}
		}

		[Fact]
		public void CleanupUninstallKeepsLicenceAndAddressBookInTempAndInstallBringsThemBack()
		{
			using (Sandbox s = new Sandbox())
			{
				string licence = s.Usr(HWLicense.GetLicenseFileName());
				Directory.CreateDirectory(Path.GetDirectoryName(licence));
				File.WriteAllText(licence, "licence");
				string book = s.Dir("local/TELVILIOAddressBook");
				File.WriteAllText(Path.Combine(book, "a@b.bundle"), "bundle");
				string temp = Path.Combine(s.Root, "tmp");

				// Uninstall moves the licence and address book into temp and logs an ngen delete
				// for each of 15 assemblies.
				Assert.Equal(1, s.Run("CleanupCustomAction.exe", "/u"));
				Assert.False(File.Exists(licence));
				Assert.False(Directory.Exists(book));
				Assert.Equal("licence", File.ReadAllText(Path.Combine(temp, HWLicense.pFilename)));
				Assert.Equal("bundle", File.ReadAllText(Path.Combine(temp, "TELVILIOBundles", "a@b.bundle")));
				string[] ngen = File.ReadAllLines(s.ToolsLog);
				Assert.Equal(15, ngen.Length);
				Assert.All(ngen, line => Assert.StartsWith("ngen.exe /silent /delete ", line));

				// Install puts the kept files back where uninstall took them from.
				Assert.Equal(1, s.Run("CleanupCustomAction.exe", "/i"));
				Assert.Equal("licence", File.ReadAllText(licence));
				Assert.Equal("bundle", File.ReadAllText(Path.Combine(book, "a@b.bundle")));
			}
		}

		[Fact]
		public void ShortcutsInstallCopiesToDesktopAndStartMenuAndUninstallRemovesThem()
		{
			using (Sandbox s = new Sandbox())
			{
				// The desktop folder is made beforehand; the Start Menu folder is left for the
				// action to create.
				Directory.CreateDirectory(s.Usr("/usr/Desktop"));
				string folder = s.Dir("install") + "/";
				File.WriteAllText(folder + "Essential Taceo.lnk", "shortcut");

				Assert.Equal(1, s.Run("ShortcutsCustomAction.exe", "/i", folder, "1", "1"));
				string desktop = s.Usr("/usr/Desktop/Essential Taceo.lnk");
				string menu = s.Usr("/usr/Start Menu/Programs/Fabrikam Apps");
				Assert.Equal("shortcut", File.ReadAllText(desktop));
				Assert.Equal("shortcut", File.ReadAllText(Path.Combine(menu, "Essential Taceo.lnk")));

				// Uninstall removes the desktop shortcut and the whole program folder in the Start
				// Menu.
				Assert.Equal(1, s.Run("ShortcutsCustomAction.exe", "/u"));
				Assert.False(File.Exists(desktop));
				Assert.False(Directory.Exists(menu));
			}
		}

		[Theory]
		[InlineData("CleanupCustomAction.exe")]
		[InlineData("ShortcutsCustomAction.exe")]
		public void UnknownSwitchFails(string program)
		{
			using (Sandbox s = new Sandbox())
				Assert.Equal(255, s.Run(program, "/x"));
		}
	}
}
