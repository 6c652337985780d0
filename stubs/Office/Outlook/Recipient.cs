// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): one recipient
// of a mail. It is added unresolved, as typed; resolving finds its address book entry, which here
// is the SMTP address it names ("Name <user@host>" or "user@host").
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
	public class Recipient
	{
		private string mName;
		private int mType = (int)OlMailRecipientType.olTo;
		private AddressEntry mAddressEntry;

		internal Recipient(string name)
		{
			mName = name;
		}

		/// <summary>
		/// The display name once resolved, the typed text before.
		/// </summary>
		public string Name
		{
			get { return mName; }
		}

		/// <summary>
		/// Null while the recipient is unresolved.
		/// </summary>
		public string Address
		{
			get { return mAddressEntry == null ? null : mAddressEntry.Address; }
		}

		/// <summary>
		/// Null while the recipient is unresolved.
		/// </summary>
		public AddressEntry AddressEntry
		{
			get { return mAddressEntry; }
		}

		/// <summary>
		/// An OlMailRecipientType value: To, CC or BCC.
		/// </summary>
		public int Type
		{
			get { return mType; }
			set { mType = value; }
		}

		public bool Resolve()
		{
			if (mAddressEntry != null)
			{
				return true;
			}
			string display;
			string address;
			Match named = Regex.Match(mName, @"^\s*""?(.*?)""?\s*<\s*([^<>\s@;,]+@[^<>\s@;,]+)\s*>\s*$");
			if (named.Success)
			{
				address = named.Groups[2].Value;
				display = named.Groups[1].Value.Length > 0 ? named.Groups[1].Value : address;
			}
			else if (Regex.IsMatch(mName, @"^\s*[^<>\s@;,]+@[^<>\s@;,]+\s*$"))
			{
				address = mName.Trim();
				display = address;
			}
			else
			{
				return false;
			}
			mName = display;
			mAddressEntry = new AddressEntry(display, address);
			return true;
		}
	}
}
