using System;

using Microsoft.Office.Interop.Outlook;

namespace TaceoAddin
{
	/// <summary>
	/// The mail item's hold on its window's mail: its events, the decoding of a received or
	/// answered protected mail, the command bar; and the secure send.
	/// </summary>
	public partial class AddinMailItem
	{
		/// <summary>
		/// Takes the window's mail and listens to it the first time; a received mail is decoded,
		/// a new reply or forward gets the thread of the mail it answers. Then builds the command
		/// bar, in the mail's Word document when Word edits it (app), else in the inspector.
		/// </summary>
		public void VerifyMailContext(Microsoft.Office.Interop.Word.Application app)
		{
			if (mMailItem == null)
			{
				mMailItem = mInspector.CurrentItem as MailItem;

				ItemEvents_10_Event mailEvents = (ItemEvents_10_Event)mMailItem;
				mailEvents.Send += new ItemEvents_10_SendEventHandler(OnMailItemSend);
				mailEvents.Reply += new ItemEvents_10_ReplyEventHandler(OnMailItemReply);
				mailEvents.ReplyAll += new ItemEvents_10_ReplyAllEventHandler(OnMailItemReply);
				mailEvents.Forward += new ItemEvents_10_ForwardEventHandler(OnMailItemForward);

				if (mOpened)
				{
					DecodeSecureContentOpened();
				}
				else
				{
					DecodeSecureContentReply();
				}
			}
			InitializeToolbar(app);
		}

		/// <summary>
		/// With Send Secure on, the mail leaves only once BeginSendSecure has protected it;
		/// otherwise the send is cancelled and the mail stays open.
		/// </summary>
		private void OnMailItemSend(ref bool Cancel)
		{
			if (!mSendSecure || mSendComplete)
			{
				return;
			}
			BeginSendSecure();
			if (!mSendComplete)
			{
				Cancel = true;
			}
		}

		internal AddinCommandBar CommandBar
		{
			get { return mAddinCommandBar; }
		}

		/// <summary>
		/// Whether the button's option is on: Send Secure, protecting the body, or a right.
		/// </summary>
		internal bool IsOn(AddinButtonTypes type)
		{
			switch (type)
			{
				case AddinButtonTypes.SEND:
					return mSendSecure;
				case AddinButtonTypes.MESSAGE_BODY:
					return (bool)mProperties["EncryptMessageBody"];
				case AddinButtonTypes.VIEW:
					return (bool)mProperties["ViewRights"];
				case AddinButtonTypes.PRINT:
					return (bool)mProperties["PrintRights"];
				case AddinButtonTypes.EXTRACT:
					return (bool)mProperties["ExtractRights"];
				default:
					return UseStartDate || UseEndDate;
			}
		}
	}
}
