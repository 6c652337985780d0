// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the
// recipients of one mail.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class Recipients : IEnumerable
	{
		private List<Recipient> mRecipients = new List<Recipient>();

		internal Recipients()
		{
		}

		public int Count
		{
			get { return mRecipients.Count; }
		}

		/// <summary>
		/// Adds an unresolved To recipient for a name or address as typed.
		/// </summary>
		public Recipient Add(string Name)
		{
			Recipient recipient = new Recipient(Name);
			mRecipients.Add(recipient);
			return recipient;
		}

		/// <summary>
		/// Resolves every recipient; true when all are resolved.
		/// </summary>
		public bool ResolveAll()
		{
			bool all = true;
			foreach (Recipient recipient in mRecipients)
			{
				all &= recipient.Resolve();
			}
			return all;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Recipient>(mRecipients).GetEnumerator();
		}

		internal void Remove(Recipient recipient)
		{
			mRecipients.Remove(recipient);
		}
	}
}
