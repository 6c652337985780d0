// Stand-in for the Redemption library (Interop.Redemption.dll): a mail item read without Outlook's
// security prompts. Item is the Outlook mail it wraps.
namespace Redemption
{
	public interface SafeMailItem
	{
		object Item { get; set; }
		string HTMLBody { get; }
		string SenderName { get; }
		SafeRecipients Recipients { get; }
		void SaveAs(string Path, object Type);
	}
}
