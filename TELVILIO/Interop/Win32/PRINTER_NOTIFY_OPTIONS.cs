using System;
using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// What FindFirstPrinterChangeNotification is to report: Count PRINTER_NOTIFY_OPTIONS_TYPE at
	/// pTypes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PRINTER_NOTIFY_OPTIONS
	{
		public uint Version;
		public uint Flags;
		public uint Count;
		public IntPtr pTypes;
	}
}
