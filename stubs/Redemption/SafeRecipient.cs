// Stand-in for the Redemption library (Interop.Redemption.dll): one recipient of a SafeMailItem,
// over the Outlook recipient.
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
	public class SafeRecipient
	{
		private Recipient mRecipient;

		internal SafeRecipient(Recipient recipient)
		{
			mRecipient = recipient;
		}

		/// <summary>
		/// An OlMailRecipientType value: To, CC or BCC.
		/// </summary>
		public int Type
		{
			get { return mRecipient.Type; }
		}

		/// <summary>
		/// Null while the recipient is unresolved.
		/// </summary>
		public string Address
		{
			get { return mRecipient.Address; }
		}

		/// <summary>
		/// Null while the recipient is unresolved.
		/// </summary>
		public AddressEntry AddressEntry
		{
			get { return mRecipient.AddressEntry == null ? null : new AddressEntry(mRecipient.AddressEntry.Name, mRecipient.AddressEntry.Address, mRecipient.AddressEntry.Type); }
		}

		/// <summary>
		/// Resolves the recipient through Outlook; this stand-in shows no dialog.
		/// </summary>
		public bool Resolve(object ShowDialog)
		{
			return mRecipient.Resolve();
		}
	}
}
