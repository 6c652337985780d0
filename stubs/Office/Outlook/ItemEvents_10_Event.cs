// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the events of
// a mail item. As in Outlook, they share their names with MailItem's methods, so a subscriber
// reaches them through this interface.
namespace Microsoft.Office.Interop.Outlook
{
	public interface ItemEvents_10_Event
	{
		event ItemEvents_10_SendEventHandler Send;
		event ItemEvents_10_ReplyEventHandler Reply;
		event ItemEvents_10_ReplyAllEventHandler ReplyAll;
		event ItemEvents_10_ForwardEventHandler Forward;
	}
}
