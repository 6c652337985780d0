/*
 * Declares a callback that receives PrintProgressMgr's print-updated event arguments.
 */
namespace TELVILIO.Rendering
{
	public delegate void PageCompleteEventHandler(PrintProgressMgr.PrintUpdatedEventArgs e);
}
