using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// A printer as GetPrinter / SetPrinter see it at level 5: its name and its port.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct PRINTER_INFO_5
	{
		public string pPrinterName;
		public string pPortName;
		public uint Attributes;
		public uint DeviceNotSelectedTimeout;
		public uint TransmissionRetryTimeout;
	}
}
