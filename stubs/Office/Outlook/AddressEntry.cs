// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the address
// book entry a recipient resolved to. This Outlook has no Exchange server, so every entry is an
// SMTP entry.
namespace Microsoft.Office.Interop.Outlook
{
	public class AddressEntry
	{
		private string mName;
		private string mAddress;

		internal AddressEntry(string name, string address)
		{
			mName = name;
			mAddress = address;
		}

		public string Name
		{
			get { return mName; }
		}

		public string Address
		{
			get { return mAddress; }
		}

		/// <summary>
		/// The address type, as MAPI names it ("SMTP", "EX").
		/// </summary>
		public string Type
		{
			get { return "SMTP"; }
		}

		public OlAddressEntryUserType AddressEntryUserType
		{
			get { return OlAddressEntryUserType.olSmtpAddressEntry; }
		}
	}
}
