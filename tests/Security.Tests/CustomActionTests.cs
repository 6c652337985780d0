using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Security.Tests
{
	// The installer custom actions run as the installer runs them: as processes, with the Windows
	// tool stand-ins (stubs/WindowsTools) on PATH. Temp, local application data, home and Mono's
	// registry point into a temp folder; Mono's machine-wide folder (CommonApplicationData is
	// /usr/share) is a private overlay on /usr, so nothing lands in the real /usr.
	public class CustomActionTests
	{
		class Sandbox : IDisposable
		{
			public readonly string Root = Path.Combine(Path.GetTempPath(), "ca-" + Guid.NewGuid().ToString("N"));

			public Sandbox()
			{
				foreach (string d in new string[] { "usr", "work", "tmp", "home", "local", "registry" })
					Directory.CreateDirectory(Path.Combine(Root, d));
			}

			public void Dispose() { Directory.Delete(Root, true); }

			public string Dir(string name) { return Directory.CreateDirectory(Path.Combine(Root, name)).FullName; }

			// where a path under /usr written by a run lands
			public string Usr(string path) { return Path.Combine(Root, "usr") + path.Substring("/usr".Length); }

			public string ToolsLog { get { return Path.Combine(Root, "tools.log"); } }

			public int Run(string program, params string[] args)
			{
				string bin = AppDomain.CurrentDomain.BaseDirectory;
				string repo = bin;
				while (!File.Exists(Path.Combine(repo, "Security.sln")))
					repo = Path.GetDirectoryName(repo.TrimEnd('/'));
				ProcessStartInfo psi = new ProcessStartInfo("unshare");
				psi.Arguments = "-m sh -c 'mount -t overlay overlay -o lowerdir=/usr,upperdir=$CA_ROOT/usr,workdir=$CA_ROOT/work /usr && exec mono \"$0\" \"$@\"' "
					+ Path.Combine(bin, program) + " " + string.Join(" ", args);
				psi.UseShellExecute = false;
				psi.EnvironmentVariables["CA_ROOT"] = Root;
				psi.EnvironmentVariables["PATH"] = Path.Combine(repo, "stubs", "WindowsTools") + ":" + Environment.GetEnvironmentVariable("PATH");
				psi.EnvironmentVariables["WINDOWS_TOOLS_LOG"] = ToolsLog;
				psi.EnvironmentVariables["MONO_IOMAP"] = "all";
				// Mono then names no runtime folder, so "<runtime folder>ngen.exe" is ngen.exe on PATH
				psi.EnvironmentVariables["CSC_SDK_PATH_DISABLED"] = "1";
				psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "registry");
				psi.EnvironmentVariables["TMPDIR"] = Path.Combine(Root, "tmp");
				psi.EnvironmentVariables["TEMP"] = Path.Combine(Root, "tmp");
				psi.EnvironmentVariables["HOME"] = Path.Combine(Root, "home");
				psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(Root, "local");
				using (Process p = Process.Start(psi))
				{
					p.WaitForExit();
					return p.ExitCode;
				}
			}
		}

		[Fact]
		public void ShortcutsInstallCopiesToDesktopAndStartMenuAndUninstallRemovesThem()
		{
			using (Sandbox s = new Sandbox())
			{
				Directory.CreateDirectory(s.Usr("/usr/Desktop"));
				string folder = s.Dir("install") + "/";
				File.WriteAllText(folder + "Essential Taceo.lnk", "shortcut");

				Assert.Equal(1, s.Run("ShortcutsCustomAction.exe", "/i", folder, "1", "1"));
				string desktop = s.Usr("/usr/Desktop/Essential Taceo.lnk");
				string menu = s.Usr("/usr/Start Menu/Programs/Fabrikam Apps");
				Assert.Equal("shortcut", File.ReadAllText(desktop));
				Assert.Equal("shortcut", File.ReadAllText(Path.Combine(menu, "Essential Taceo.lnk")));

				Assert.Equal(1, s.Run("ShortcutsCustomAction.exe", "/u"));
				Assert.False(File.Exists(desktop));
				Assert.False(Directory.Exists(menu));
			}
		}

		[Theory]
		[InlineData("ShortcutsCustomAction.exe")]
		public void UnknownSwitchFails(string program)
		{
			using (Sandbox s = new Sandbox())
				Assert.Equal(255, s.Run(program, "/x"));
		}
	}
}
