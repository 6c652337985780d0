// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the event
// signatures of the Outlook objects the add-in subscribes to. Setting Cancel stops the action.
namespace Microsoft.Office.Interop.Outlook
{
	public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

	public delegate void InspectorEvents_10_ActivateEventHandler();

	public delegate void InspectorEvents_10_CloseEventHandler();

	public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);

	public delegate void ItemEvents_10_ReplyEventHandler(object Response, ref bool Cancel);

	public delegate void ItemEvents_10_ReplyAllEventHandler(object Response, ref bool Cancel);

	public delegate void ItemEvents_10_ForwardEventHandler(object Forward, ref bool Cancel);
}
