// Stand-in for the Office shared interop assembly (office.dll): the Click event of a command bar
// button. Setting CancelDefault stops the button's built-in action.
namespace Microsoft.Office.Core
{
	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
}
