/*
 * Handlers for PrinterMonitor.JobSet, raised when PRINTER_CHANGE_SET_JOB is set.
 */
namespace TELVILIO.Interop.Wrappers.Printing
{
	public delegate void JobSetEventHandler(object sender, PrintJobEventArgs e);
}
