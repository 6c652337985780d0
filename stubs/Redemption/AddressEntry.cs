// Stand-in for the Redemption library (Interop.Redemption.dll): an address book entry, with its
// MAPI properties read through Fields.
namespace Redemption
{
	public class AddressEntry
	{
		/// <summary>
		/// PR_SMTP_ADDRESS, the MAPI property of the entry's SMTP address.
		/// </summary>
		internal const int PR_SMTP_ADDRESS = 0x39FE001E;

		private string mName;
		private string mAddress;
		private string mType;

		internal AddressEntry(string name, string address, string type)
		{
			mName = name;
			mAddress = address;
			mType = type;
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
		/// The address type: "SMTP" or "EX".
		/// </summary>
		public string Type
		{
			get { return mType; }
		}

		/// <summary>
		/// The value of a MAPI property of the entry; null for a property it does not have. The
		/// entries of this Outlook are SMTP entries, whose SMTP address is their address.
		/// </summary>
		public object get_Fields(object PropTag)
		{
			if (System.Convert.ToInt32(PropTag) == PR_SMTP_ADDRESS && mType == "SMTP")
			{
				return mAddress;
			}
			return null;
		}
	}
}
