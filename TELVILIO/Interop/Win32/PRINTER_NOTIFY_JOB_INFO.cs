/*
 * Names the job field numbers that a spooler change notification can carry; PrinterMonitor.Watch
 * builds its request from them.
 */
namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// The job fields a notification can carry (JOB_NOTIFY_FIELD_* of winspool.h).
	/// </summary>
	public class PRINTER_NOTIFY_JOB_INFO
	{
		public const ushort PRINTER_NOTIFY_FIELD_PRINTER_NAME = 0x00;
		public const ushort PRINTER_NOTIFY_FIELD_MACHINE_NAME = 0x01;
		public const ushort PRINTER_NOTIFY_FIELD_PORT_NAME = 0x02;
		public const ushort PRINTER_NOTIFY_FIELD_USER_NAME = 0x03;
		public const ushort PRINTER_NOTIFY_FIELD_NOTIFY_NAME = 0x04;
		public const ushort PRINTER_NOTIFY_FIELD_DATATYPE = 0x05;
		public const ushort PRINTER_NOTIFY_FIELD_PRINT_PROCESSOR = 0x06;
		public const ushort PRINTER_NOTIFY_FIELD_PARAMETERS = 0x07;
		public const ushort PRINTER_NOTIFY_FIELD_DRIVER_NAME = 0x08;
		/// <summary>
		/// JobInfo keeps this field as a byte array.
		/// </summary>
		public const ushort PRINTER_NOTIFY_FIELD_DEVMODE = 0x09;
		/// <summary>
		/// JobInfo keeps this field as an IntPtr.
		/// </summary>
		public const ushort PRINTER_NOTIFY_FIELD_STATUS = 0x0A;
		public const ushort PRINTER_NOTIFY_FIELD_STATUS_STRING = 0x0B;
		public const ushort PRINTER_NOTIFY_FIELD_DOCUMENT = 0x0D;
		public const ushort PRINTER_NOTIFY_FIELD_PRIORITY = 0x0E;
		public const ushort PRINTER_NOTIFY_FIELD_POSITION = 0x0F;
		/// <summary>
		/// JobInfo keeps this field as a SYSTEMTIME.
		/// </summary>
		public const ushort PRINTER_NOTIFY_FIELD_SUBMITTED = 0x10;
		public const ushort PRINTER_NOTIFY_FIELD_START_TIME = 0x11;
		public const ushort PRINTER_NOTIFY_FIELD_UNTIL_TIME = 0x12;
		public const ushort PRINTER_NOTIFY_FIELD_TIME = 0x13;
		public const ushort PRINTER_NOTIFY_FIELD_TOTAL_PAGES = 0x14;
		public const ushort PRINTER_NOTIFY_FIELD_PAGES_PRINTED = 0x15;
		public const ushort PRINTER_NOTIFY_FIELD_TOTAL_BYTES = 0x16;
		/// <summary>
		/// This is the highest number. Watch asks for every number from 0 up to this one, 24 in
		/// all, so a field numbered higher than this would not be requested.
		/// </summary>
		public const ushort PRINTER_NOTIFY_FIELD_BYTES_PRINTED = 0x17;
	}
}
