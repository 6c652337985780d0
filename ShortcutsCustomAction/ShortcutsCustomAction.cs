/*
 * Runs as a command-line installer step that copies a shortcut file to the all-users desktop and a
 * start menu subfolder, or removes them again. Main parses the action and two numeric flags, then
 * calls Install or Uninstall. Each placement method derives its target folder from the common
 * application data path in the same way, so the install and delete methods must stay in step for
 * removal to find what was installed. File errors inside the placement methods are swallowed, so
 * Main returns 1 once an action is dispatched, even if no copy succeeded.
 */
using System;
using System.IO;

namespace TELVILIO
{
    public class ShortcutsCustomAction
    {
        // args[0] - action (/i or /u)
        // args[1] - folder of the shortcut file
        // args[2] - desktop flag
        // args[3] - start menu flag
        [STAThread]
        static int Main(string[] args)
        {
            try
            {
                bool desktop_flag;
                bool startmenu_flag;
                // A missing or non-numeric argument lands in the catch and leaves the flag false;
                // for example "2" gives true, while "0", "-1" or "x" give false.
                try
                {
                    desktop_flag = int.Parse(args[2]) > 0;
                }
                catch
                {
                    desktop_flag = false;
                }
                try
                {
                    startmenu_flag = int.Parse(args[3]) > 0;
                }
                catch
                {
                    startmenu_flag = false;
                }

                if (args.Length > 4)
                    return -1;
                // An empty argument list throws here on args[0], and the outer catch turns that
                // into -1.
                if (args[0] == "/i")
                {
                    // Only install needs all four arguments; uninstall ignores everything after
                    // the action.
                    if (args.Length < 4)
                        return -1;
                    Install(args[1], desktop_flag, startmenu_flag);
                    return 1;
                }
                if (args[0] == "/u")
                {
                    Uninstall();
                    return 1;
                }
                return -1;
            }
            catch { return -1; }
        }

        static void Install(string path, bool desktop, bool start)
        {
            string filepath;
            // The folder is joined without a separator, so args[1] must end with one: "C:\App\"
            // yields "C:\App\" followed by the shortcut name.
            filepath = path + "Essential Taceo.lnk";
            if (desktop)
                InstallDesktopIcon(filepath);
            if (start)
                InstallStartMenuIcon(filepath);
        }

        static void Uninstall()
        {
            DeleteDesktopIcon();
            DeleteStartMenuIcon();
        }

        public static void InstallDesktopIcon(string path)
        {
            //to make shortcuts visible in properties windows dialoges we need to copy them directly to Desktop
            string allUserAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string ShortenPath;
            // A path such as "C:\ProgramData" gives its root "C:\" plus the public desktop;
            // otherwise the last segment is dropped, so "C:\A\B" gives "C:\A\Desktop".
            if (allUserAppData.IndexOf("ProgramData") > -1)
            {
                ShortenPath = Path.GetPathRoot(allUserAppData) + @"Users\Public\Desktop\Essential Taceo.lnk";
            }
            else
            {
                string temp;
                // If the path has no separator, LastIndexOf returns -1 and Substring throws. This
                // is outside the try, so Main returns -1.
                temp = allUserAppData.Substring(0, allUserAppData.LastIndexOf(Path.DirectorySeparatorChar));
                ShortenPath = temp + @"\Desktop\Essential Taceo.lnk";
            }
            try
            {
                // Overwrites any existing shortcut; a missing source file or denied access is
                // ignored.
                File.Copy(path, ShortenPath, true);
            }
            catch { }
        }

        public static void InstallStartMenuIcon(string path)
        {
            //to make shortcuts visible in properties windows dialoges we need to copy them directly on Sart menu
            string allUserAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string StartMenuPath;
            string ShortcutPath;
            // Same folder test as InstallDesktopIcon, but here the subfolder sits under the data
            // path itself in the first case and under its parent in the second.
            if (allUserAppData.IndexOf("ProgramData") > -1)
            {
                StartMenuPath = allUserAppData + @"\Microsoft\Windows\Start Menu\Programs\Fabrikam Apps"; //Windows 7
            }
            else
            {
                string temp;
                temp = allUserAppData.Substring(0, allUserAppData.LastIndexOf(Path.DirectorySeparatorChar));
                StartMenuPath = temp + @"\Start Menu\Programs\Fabrikam Apps";
            }
            try
            {
                // File.Copy does not create directories, so the subfolder must exist before
                // copying.
                if (!Directory.Exists(StartMenuPath))
                {
                    Directory.CreateDirectory(StartMenuPath);
                }
                ShortcutPath = StartMenuPath + @"\Essential Taceo.lnk";
                File.Copy(path, ShortcutPath, true);
            }
            catch { }
        }

        static void DeleteDesktopIcon()
        {
            string allUserAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string ShortenPath;
            // The path must be derived exactly as in InstallDesktopIcon, or the delete looks in
            // the wrong place.
            if (allUserAppData.IndexOf("ProgramData") > -1)
            {
                ShortenPath = Path.GetPathRoot(allUserAppData) + @"Users\Public\Desktop\Essential Taceo.lnk";
            }
            else
            {
                string temp;
                temp = allUserAppData.Substring(0, allUserAppData.LastIndexOf(Path.DirectorySeparatorChar));
                ShortenPath = temp + @"\Desktop\Essential Taceo.lnk";
            }
            try
            {
                if (File.Exists(ShortenPath))
                    File.Delete(ShortenPath);
            }
            catch { }
        }

        static void DeleteStartMenuIcon()
        {
            string allUserAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The variable is reused to hold the subfolder path, derived as in
            // InstallStartMenuIcon.
            if (allUserAppData.IndexOf("ProgramData") > -1)
            {
                allUserAppData += @"\Microsoft\Windows\Start Menu\Programs\Fabrikam Apps"; //Windows 7
            }
            else
            {
                string temp;
                temp = allUserAppData.Substring(0, allUserAppData.LastIndexOf(Path.DirectorySeparatorChar));
                allUserAppData = temp + @"\Start Menu\Programs\Fabrikam Apps";
            }
            try
            {
                if (Directory.Exists(allUserAppData))
                {
                    // The recursive delete removes the whole subfolder, including any other files
                    // placed there, not just this shortcut.
                    Directory.Delete(allUserAppData, true);
                }
            }
            catch { }
        }
    }
}
