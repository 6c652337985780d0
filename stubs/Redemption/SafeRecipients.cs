// Stand-in for the Redemption library (Interop.Redemption.dll): the recipients of a SafeMailItem.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
	public class SafeRecipients : IEnumerable
	{
		private List<SafeRecipient> mRecipients = new List<SafeRecipient>();

		internal SafeRecipients(Recipients recipients)
		{
			foreach (Recipient recipient in recipients)
			{
				mRecipients.Add(new SafeRecipient(recipient));
			}
		}

		public int Count
		{
			get { return mRecipients.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return mRecipients.GetEnumerator();
		}
	}
}
