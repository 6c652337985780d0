// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the events of
// an Inspector. As in Outlook, they share their names with Inspector's methods, so a subscriber
// reaches them through this interface.
namespace Microsoft.Office.Interop.Outlook
{
	public interface InspectorEvents_10_Event
	{
		event InspectorEvents_10_ActivateEventHandler Activate;
		event InspectorEvents_10_CloseEventHandler Close;
	}
}
