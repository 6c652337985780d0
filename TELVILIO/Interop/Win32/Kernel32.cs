/*
 * Declares P/Invoke entry points in kernel32.dll for loading a native library, looking up an
 * exported function by name and releasing the library.
 */
using System;
using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
  public class Kernel32
  {
    [DllImport("kernel32.dll")]
    public static extern IntPtr LoadLibrary(string lpLibFileName);

    [DllImport("kernel32.dll")]
    public static extern IntPtr FreeLibrary(IntPtr hLibModule);

    [DllImport("kernel32.dll")]
    public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
  }
}
