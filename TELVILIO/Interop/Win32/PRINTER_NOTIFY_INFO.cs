using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Header of the notification buffer; Count PRINTER_NOTIFY_INFO_DATA entries follow it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PRINTER_NOTIFY_INFO
	{
		public uint Version;
		public uint Flags;
		public uint Count;
	}
}
