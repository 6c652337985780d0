/*
 * Handlers for PrinterMonitor.JobUpdated, raised for every modified job, whatever the flags.
 */
namespace TELVILIO.Interop.Wrappers.Printing
{
	public delegate void JobUpdatedEventHandler(object sender, PrintJobEventArgs e);
}
