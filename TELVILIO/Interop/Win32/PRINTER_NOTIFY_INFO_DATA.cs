using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// One notified field, laid out as on 32-bit Windows (as PrinterNotifyInfo reads it). A number
	/// is held in cbBuf; a string or structure is held at pBuf, cbBuf bytes long.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PRINTER_NOTIFY_INFO_DATA
	{
		public ushort Type;
		public ushort Field;
		public uint Reserved;
		public uint Id;
		public uint cbBuf;
		public int pBuf;
	}
}
