using System;
using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// The fields of one kind (Type) to report: Count field numbers at pFields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PRINTER_NOTIFY_OPTIONS_TYPE
	{
		public ushort Type;
		public ushort Reserved0;
		public uint Reserved1;
		public uint Reserved2;
		public uint Count;
		public IntPtr pFields;
	}
}
