// Stand-in for the Office shared interop assembly (office.dll): the ribbon control a callback is
// called for. Context is the window that shows the ribbon (for Outlook, the Inspector).
namespace Microsoft.Office.Core
{
	public interface IRibbonControl
	{
		string Id { get; }
		object Context { get; }
		string Tag { get; }
	}
}
