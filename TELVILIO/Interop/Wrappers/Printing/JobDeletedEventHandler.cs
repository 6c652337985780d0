/*
 * Handlers for PrinterMonitor.JobDeleted, raised after a deleted job leaves the table.
 */
namespace TELVILIO.Interop.Wrappers.Printing
{
	public delegate void JobDeletedEventHandler(object sender, PrintJobEventArgs e);
}
