/*
 * Handlers for PrinterMonitor.JobDataWritten, raised when PRINTER_CHANGE_WRITE_JOB is set.
 */
namespace TELVILIO.Interop.Wrappers.Printing
{
	public delegate void JobDataWrittenEventHandler(object sender, PrintJobEventArgs e);
}
