/*
 * An installer helper that keeps a license file and a bundle folder across an uninstall and
 * reinstall. With "/u" it removes native images for the listed assemblies through ngen, moves both
 * items into the user's temp folder, and serializes that temp path to FileLocation. With "/i" it
 * reads the path back and moves each item to its install location when that location is still
 * empty. FileLocation is the handoff between the two modes, so an uninstall has to run first for
 * an install to restore anything.
 */
using System;

using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

using System.Runtime.Serialization.Formatters.Binary;

namespace TELVILIO
{
    public class CleanupCustomAction
    {
        private static string NgenPath
        {
            get
            {
                // Concatenation relies on the runtime directory string ending in a separator,
                // giving the ngen.exe of the framework that runs this program.
                return RuntimeEnvironment.GetRuntimeDirectory() + "ngen.exe";
            }
        }

        /// <summary>
        /// Each entry is passed to "ngen /delete" during uninstall; entries are mostly assembly
        /// names, one is a file name with extension.
        /// </summary>
        private static string[] NeedsNgen = new string[]
        {
            "Taceo.exe",
            "TELVILIOCommonLib",
            "TELVILIOLicenseClient",
            "Taceo",
            "TaceoAddin",
            "TaceoLib",
            "TaceoShell",
            "Extensibility",
            "Interop.Redemption",
            "Microsoft.DirectX.DirectDraw",
            "Microsoft.DirectX",
            "stdole",
            "TaceoCommandLib",
            "TallComponents.Imaging",
            "TallComponents.PDF.Rasterizer"
        };

        private static string[] NeedsTLBRegister = new string[] 
        {
            "TaceoAddin.dll"
        };

        /// <summary>
        /// Uninstall writes the temp path here and Install reads it back.
        /// </summary>
        private static readonly string FileLocation =
            Path.GetTempPath() + "TELVILIOTemp" +
            Path.DirectorySeparatorChar + "Locations.str";

        private static readonly string HWLicenseName =
            HWLicense.pFilename;

        /// <summary>
        /// Must match the literal folder name Uninstall uses when moving bundles into temp.
        /// </summary>
        private static readonly string BundleDir =
            "TELVILIOBundles";

        [STAThread]
        static int Main(string[] args)
        {
            // Returns -1 for a wrong argument count or an unknown switch, and 1 after either
            // action.
            if (args.Length != 1)
            {
                return -1;
            }

            if (args[0] == "/i")
            {
                Install();

                return 1;
            }
            else if (args[0] == "/u")
            {
                Uninstall();

                return 1;
            }

            return -1;
        }

        private static void Install()
        {
            // The saved value is a temp path that ends in a separator, so item names are appended
            // directly.
            string SavedPath = SerialMgr.SerialFromFile(FileLocation) as string;

            //Move the license file:
            if (File.Exists(SavedPath + HWLicenseName) &&
                !File.Exists(HWLicense.pLicensePath + Path.DirectorySeparatorChar + HWLicense.pFilename)
                )
            {
                // Errors are swallowed so the install continues; the file then stays in temp.
                try
                {
                    File.Move(SavedPath + HWLicenseName, HWLicense.pLicensePath + Path.DirectorySeparatorChar + HWLicense.pFilename);
                }
                catch {}
            }

            //move the addressbook folder:
            if (Directory.Exists(SavedPath + BundleDir) &&
                !Directory.Exists(LicensePath.GetCertifiedAddressBookPath())
                )
            {
                try
                {
                    Directory.Move(SavedPath + BundleDir, LicensePath.GetCertifiedAddressBookPath());
                }
                catch {}
            }
        }

        private static void Uninstall()
        { 
            ProcessStartInfo startinfo;
            Process ngenProcess;

            // Each assembly is handled separately, so a failed ngen start for one entry does not
            // stop the rest; WaitForExit runs the removals one at a time.
            foreach (string s in NeedsNgen)
            {
                try
                {
                 startinfo = new ProcessStartInfo(NgenPath);
                 startinfo.Arguments = "/silent /delete " + s;
                 startinfo.CreateNoWindow = true;
                 startinfo.UseShellExecute = false;
                    
                 ngenProcess = Process.Start(startinfo);
                 ngenProcess.WaitForExit();
                }
                catch {}
            }

            string TempPath = Path.GetTempPath();

            //move the license file:
            string LicenseFileSource = HWLicense.pLicensePath + Path.DirectorySeparatorChar + HWLicense.pFilename;

            if (File.Exists(LicenseFileSource))
            {
                // File.Move throws when the target exists, so an older copy in temp is deleted
                // first.
                if (File.Exists(TempPath + HWLicense.pFilename))
                {
                    try
                    {
                        File.Delete(TempPath + HWLicense.pFilename);
                    }
                    catch { }
                }

                // Unlike Install, this move is not guarded, so an exception leaves Main and the
                // path below is never recorded.
                File.Move(LicenseFileSource, TempPath + HWLicense.pFilename);

                if (File.Exists(LicenseFileSource))
                {
                    File.Delete(LicenseFileSource);
                }
            }

            //move the addressbook folder:
            string BundlesPath = LicensePath.GetCertifiedAddressBookPath();
            if (Directory.Exists(BundlesPath))
            {
                // Directory.Move also fails on an existing target, so a previous temp copy is
                // removed recursively.
                if (Directory.Exists(TempPath + "TELVILIOBundles"))
                {
                    Directory.Delete(TempPath + "TELVILIOBundles", true);
                }

                Directory.Move(BundlesPath, TempPath + "TELVILIOBundles");

                if (Directory.Exists(BundlesPath))
                {
                    Directory.Delete(BundlesPath, true);
                }
            }

            // Written last, so the handoff path is recorded only when both moves above did not
            // throw.
            SerialMgr.SerialToFile(FileLocation, TempPath);
        }
    }
}
