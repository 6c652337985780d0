// Stand-in for the Redemption library (Interop.Redemption.dll): the creatable SafeMailItem,
// reading the Outlook stand-in's mail item it is given.
using System;
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
	public class SafeMailItemClass : SafeMailItem
	{
		private MailItem mItem;

		public object Item
		{
			get { return mItem; }
			set
			{
				mItem = value as MailItem;
				if (mItem == null)
				{
					throw new ArgumentException("Item must be an Outlook mail item.");
				}
			}
		}

		public string HTMLBody
		{
			get { return mItem.HTMLBody; }
		}

		public string SenderName
		{
			get { return mItem.SenderName; }
		}

		public SafeRecipients Recipients
		{
			get { return new SafeRecipients(mItem.Recipients); }
		}

		/// <summary>
		/// Saves the mail as Outlook's SaveAs does.
		/// </summary>
		public void SaveAs(string Path, object Type)
		{
			mItem.SaveAs(Path, Type);
		}
	}
}
