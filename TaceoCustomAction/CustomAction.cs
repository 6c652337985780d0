/*
 * Runs as an installer custom action and also holds COM registration helpers. Main reads the
 * install file path from args[0] and a product code from args[1]. When pending file renames show
 * that a reboot is coming, it only schedules a passive msiexec run for the next logon. Otherwise
 * it precompiles the listed assemblies with ngen, moves psetup log files from the drive root into
 * the install folder, and widens the license file's access list. Win32Interop and TypelibExporter
 * support exporting and saving type libraries, and SetFullPathForMscoree rewrites InprocServer32
 * entries for registrable types.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.Remoting;

namespace TaceoCustomAction {
  /// <summary>
  /// PreserveSig=false makes a failing HRESULT from the oleaut32 calls surface as a thrown
  /// exception rather than a return value.
  /// </summary>
  public class Win32Interop {
    [DllImport("oleaut32.dll",CharSet=CharSet.Unicode,PreserveSig=false)]
    public static extern void RegisterTypeLib(
      ITypeLib ptlib,
      [MarshalAs(UnmanagedType.LPWStr)] string szFullPath,
      [MarshalAs(UnmanagedType.LPWStr)] string szHelpDir);

    [DllImport("oleaut32.dll",CharSet=CharSet.Unicode,PreserveSig=false)]
    public static extern void UnRegisterTypeLib(ref Guid g,
      ushort wVerMajor,
      ushort wVerMinor,
      int LCID,
      System.Runtime.InteropServices.ComTypes.SYSKIND syskind);

    [DllImport("user32.Dll", CharSet=CharSet.Auto, SetLastError=true)]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// UCOMICreateITypeLib interface from comtypes.h
    /// </summary>
    [ComImport, Guid("00020406-0000-0000-C000-000000000046"),
      InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
      ComVisible(false)]

    internal interface UCOMICreateITypeLib {
      /// <summary>
      /// A ComImport interface maps members to vtable slots in declaration order. These
      /// parameterless stubs only hold positions so that SaveAllChanges lands in its slot, so their
      /// order must not change.
      /// </summary>
      void CreateTypeInfo();
      void SetName();
      void SetVersion();
      void SetGuid();
      void SetDocString();
      void SetHelpFileName();
      void SetHelpContext();
      void SetLcid();
      void SetLibFlags();
      void SaveAllChanges();
    }
  }

  public class CustomAction {
    /// <summary>
    /// Walks every registrable type in the assembly and points the InprocServer32 default value at
    /// mscoree.dll in the system folder. This happens only for types that have a non-empty GUID and
    /// ProgID and that already have a ProgID key under HKCR\CLSID.
    /// </summary>
    public void SetFullPathForMscoree(Assembly assembly, RegistrationServices regService) {
      Guid clsid = Guid.Empty;
      string progId;
      RegistryKey key = null;
      Type[] regTypes = regService.GetRegistrableTypesInAssembly(assembly);

      foreach (Type regType in regTypes) {
        try {
          clsid = regType.GUID;
          progId = regService.GetProgIdForType(regType);

          if (clsid != Guid.Empty && progId != string.Empty) {
            // Guid.ToString() gives the hyphenated form without braces, so the braces are added
            // here to match the CLSID key names.
            key = Registry.ClassesRoot.OpenSubKey("CLSID\\{" + clsid.ToString() + "}\\ProgID", false);
            if (key != null) {
              string assemblyPath = (string)key.GetValue("", string.Empty);
              key.Close();

              key = Registry.ClassesRoot.OpenSubKey("CLSID\\{" + clsid.ToString() + "}\\InprocServer32", true);
              if (key != null) {
                key.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mscoree.dll"));
                key.Close();
              }
            }
          }
        }
        catch { if (key != null) key.Close(); }
      }
    }

    [STAThread] 
    static int Main(string[] args) {
      CustomAction ca = new CustomAction();
      // The reboot check runs first, and in that case nothing else is done. args[1] must then be
      // present, and args[0] is otherwise required.
      if (PlanningToReboot()) {
        AddRunOnceKey(args[1]);
        return 0;
      }	
      System.IO.FileInfo f = new System.IO.FileInfo(args[0]);
      // For example, args[0] "D:\App\setup.exe" gives exeDir "D:\App\".
      string exeDir = f.DirectoryName + "\\";
	    string assemblyPath = "";
      string net20loc = "";
      // GetRuntimeDirectory already ends with a separator, so ngen.exe from the running runtime's
      // folder is appended directly.
      net20loc = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory() + "ngen.exe";

      foreach (string s in ca.NeedsNgen)
      {
        try
        {
          // The path is quoted for the ngen command line, while the existence check uses the
          // unquoted path. Names that are absent are skipped.
          assemblyPath = "\"" + exeDir + s + "\"";
          if (System.IO.File.Exists(exeDir + s))
          {
            ProcessStartInfo pngen = new ProcessStartInfo(net20loc);
            pngen.Arguments = "/silent " + assemblyPath;
            pngen.CreateNoWindow = true;
            pngen.UseShellExecute = false;
            Process dd = new Process();
            dd.StartInfo = pngen;
            dd.Start();
            // Each ngen run is awaited, so the compilations happen one after another. Their exit
            // codes are not inspected.
            dd.WaitForExit();
          }
        }
        catch
        {
          // Any exception while starting ngen abandons the remaining assemblies, the log move and
          // the ACL step, and returns -1.
          return -1;
        }
      }
      // With exeDir "D:\App\", this lists the files of "D:\". For "D:\psetup1.log", psetupFile
      // becomes "psetup1.log", which is moved to "D:\App\psetup1.log".
      string[] files = Directory.GetFiles(Path.GetPathRoot(exeDir));
      foreach (string psetup in files)
      {
        int ind = psetup.LastIndexOf("\\") + 1;
        string psetupFile = psetup.Substring(ind, psetup.Length - ind);
        if (psetupFile.StartsWith("psetup") && psetup.EndsWith(".log"))
        {
          // File.Delete does not throw when the file is absent. Clearing the destination first is
          // needed because File.Move fails if the target exists.
          File.Delete(exeDir + psetupFile);
          File.Move(psetup, exeDir + psetupFile);
        }
      }
      if (System.IO.File.Exists(TELVILIO.HWLicense.GetLicenseFileName()))
      {
        ProcessStartInfo psi = new ProcessStartInfo();
        psi.FileName = "cacls.exe"; 
        // /E edits the existing access list instead of replacing it, and /P Users:F grants the
        // Users group full control.
        psi.Arguments = "\"" + TELVILIO.HWLicense.GetLicenseFileName() + "\" /E /P Users:F";
        psi.CreateNoWindow = true;
        psi.WindowStyle = ProcessWindowStyle.Hidden;
        Process p = System.Diagnostics.Process.Start(psi);
        p.WaitForExit();
      }
      return 0;
    }

    private static bool PlanningToReboot()
    {
      // Opened read-only. A missing key or a missing PendingFileRenameOperations value counts as
      // no reboot pending.
      RegistryKey session = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager");
      if (session == null)
        return false;
      Object keyValue = session.GetValue("PendingFileRenameOperations");
      if (keyValue == null)
        return false;
      // The value is a multi-string, so GetValue returns a string[]. Each entry is lowered so the
      // substring match ignores case.
      string[] movestrings = (string[])keyValue;
      foreach (string s in movestrings)
      {
        if (s.ToString().ToLower().IndexOf("telvilio") != -1)
          return true;
        if (s.ToString().ToLower().IndexOf("taceo") != -1) 
          return true;
      }
      session.Close();
      return false;
    	
    }
    
    //Test if count two check is needed
    //Returns true if needed!
    //Returns false if not needed or check fails!
    private static bool CountTwoCheck()
    {
      // Successive calls cycle through three states: no key (create it, return true), key without
      // a default value (mark it "installed", return false), and marked key (delete it, return
      // false).
      RegistryKey check = Registry.LocalMachine.OpenSubKey("Software\\TELVILIO", true);
      if (check == null)
      {
        //create the key;
        RegistryKey telvilio = Registry.LocalMachine.OpenSubKey("Software", true);
        telvilio.CreateSubKey("TELVILIO");
        telvilio.Close();
				//forward check;
				return true;;
      }
      if (check.GetValue(string.Empty) == null)
      {
        //there was no valid installation allready, so indicate valid install for next time
        check.SetValue(string.Empty, "installed");
        check.Close();
        //second install, can be valid, check all;
        return false;
      }
      else
      {
        check.Close();
        //delete the key;
        RegistryKey telvilio = Registry.LocalMachine.OpenSubKey("Software", true);
        telvilio.DeleteSubKey("TELVILIO");
        telvilio.Close();
        //no further checks;
        return false;
      }
    }

    /// <summary>
    /// A RunOnce value runs once at the next logon. If the key cannot be opened, nothing is
    /// written.
    /// </summary>
    public static void AddRunOnceKey(string prodCode)
		{
			RegistryKey session = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", true);
			if (session != null)
			{
				// With prodCode P this yields "<system>\msiexec.exe /fp P /passive". /fp
				// reinstalls only missing files, and /passive shows only a progress bar.
				string setRunOnce = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\msiexec.exe /fp " + prodCode + " /passive";
				session.SetValue("TaceoRestart",  setRunOnce);
				session.Close();
			}
		}


    /// <summary>
    /// File names are relative to the install folder that Main derives from args[0].
    /// </summary>
    private string[] NeedsNgen = { "Taceo.exe", "TELVILIOCommonLib.dll", "TELVILIOLicenseClient.dll", "EssentialTaceo.exe", "TaceoLib.dll",
      "Interop.Redemption.DLL", "Microsoft.DirectX.DirectDraw.DLL", "Microsoft.DirectX.DLL", "TaceoCommandLib.dll",
      "TallComponents.Imaging.DLL", "TallComponents.PDF.Rasterizer.DLL"}; 


    /// <summary>
    /// Passed to the converter as its notify sink, so referenced assemblies are exported through
    /// ResolveRef. tlbName holds the path of the last successful save.
    /// </summary>
    internal class TypelibExporter : MarshalByRefObject,
      ITypeLibExporterNotifySink,
      ITypeLibExporterNameProvider {
      string tlbName;
      string path;

      public TypelibExporter(string TLBpath) {
        path = TLBpath;
      }

      #region ITypeLibExporterNotifySink Members

      /// <summary>
      /// Exporter events and warnings are ignored.
      /// </summary>
      void ITypeLibExporterNotifySink.ReportEvent(ExporterEventKind EventKind, int EventCode, string EventMsg) {
      }

      #endregion

      public string TLBName {
        get { return tlbName; }
      }

      // Called when the type library exporter encounters
      // a reference to another assembly.
      Object ITypeLibExporterNotifySink.ResolveRef(Assembly asm) {
        // Referenced assemblies are exported with the same target path, recursively through the
        // converter calling back into this sink.
        ITypeLib tlb = ExportAssembly(asm);
        return tlb;
      }

      public ITypeLib ExportAssembly(Assembly asm) {
        ITypeLib typeLib = null;

        tlbName = String.Empty;
        if (asm != null) {
          try {
            ITypeLibConverter tlbConverter = new TypeLibConverter();

            // Do the conversion. Notice that "this" is passed in as an argument.
            typeLib = (ITypeLib)tlbConverter.ConvertAssemblyToTypeLib(asm,
              path,
              TypeLibExporterFlags.None,
              this);

            // Explicitly save the type library if necessary.
            try {
              // Casting to the create interface exposes SaveAllChanges, which writes the library
              // to path. tlbName is set only when the save succeeds.
              Win32Interop.UCOMICreateITypeLib tlb =
                (Win32Interop.UCOMICreateITypeLib)typeLib;
              tlb.SaveAllChanges();
              tlbName = path;
            } catch (COMException comEx) {
              throw new ApplicationException(
                "Error saving the typeLib: " +
                comEx.ErrorCode.ToString("x"));
            }
          } catch (Exception ex) {
            // This also catches the save-error ApplicationException above and wraps it again, so
            // both failure kinds reach the caller under this message.
            throw new ApplicationException(
              "Error Converting assembly: " + ex);
          }
        }
        return typeLib;
      }


      string[] ITypeLibExporterNameProvider.GetNames() {
        // An empty array supplies no name overrides, so the exporter keeps its own names.
        return new String[0];
      }
    }

  }
}
