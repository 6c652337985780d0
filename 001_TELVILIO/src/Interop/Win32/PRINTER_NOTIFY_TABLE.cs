namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Kinds of notified fields (PRINTER_NOTIFY_TYPE, JOB_NOTIFY_TYPE).
	/// </summary>
	public class PRINTER_NOTIFY_TABLE
	{
		public const ushort PRINTER = 0x00;
		public const ushort JOB = 0x01;
	}
}
