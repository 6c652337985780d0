/*
 * Handlers for PrinterMonitor.JobAdded, raised when PRINTER_CHANGE_ADD_JOB is set.
 */
namespace TELVILIO.Interop.Wrappers.Printing
{
	public delegate void JobAddedEventHandler(object sender, PrintJobEventArgs e);
}
