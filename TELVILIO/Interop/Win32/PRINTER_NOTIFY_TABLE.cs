namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Kind of notified fields: those of a job (JOB_NOTIFY_TYPE).
	/// </summary>
	public class PRINTER_NOTIFY_TABLE
	{
		public const ushort JOB = 0x01;
	}
}
