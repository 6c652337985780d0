// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the members of
// a mail item that callers reach through the _MailItem interface.
namespace Microsoft.Office.Interop.Outlook
{
	public interface _MailItem
	{
		Recipients Recipients { get; }
		Account SendUsingAccount { get; }
		void SaveAs(string Path, object Type);
	}
}
