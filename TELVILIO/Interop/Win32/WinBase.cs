/*
 * Declares two kernel32 calls; PrinterMonitor.Watch calls WaitForSingleObject with a 500 ms
 * timeout so that its loop can see Stop between waits.
 */
using System;
using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Declarations for kernel32 calls of winbase.h.
	/// </summary>
	public class WinBase
	{
		[DllImport("kernel32.dll", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool WriteProfileString(string lpAppName, string lpKeyName, string lpString);

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);
	}
}
