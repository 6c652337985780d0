/*
 * Declares two user32 calls: DestroyIcon releases an icon handle such as SHFILEINFO.hIcon, and
 * GetForegroundWindow returns the active window.
 */
using System;
using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Declarations for user32 calls.
	/// </summary>
	public class User32
	{
		[DllImport("user32.dll")]
		public static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();
	}
}
