// Stand-in for the Redemption library (Interop.Redemption.dll): the user of the running Outlook
// session, as an address entry.
namespace Redemption
{
	public interface SafeCurrentUser
	{
		string Name { get; }
		string Address { get; }
		string Type { get; }
		object get_Fields(object PropTag);
	}
}
