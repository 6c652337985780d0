// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): one mail, held
// in memory: subject, plain and HTML body, recipients and attachments. Send raises the Send event,
// then marks the mail sent by the profile's account; Reply, ReplyAll and Forward build the response
// and raise their events; Display opens the mail in an inspector.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
	public class MailItem : _MailItem, ItemEvents_10_Event
	{
		/// <summary>
		/// Outlook's date for "never": an unsent mail's SentOn.
		/// </summary>
		private static readonly DateTime NoDate = new DateTime(4501, 1, 1);

		private Application mApplication;
		private string mSubject = string.Empty;
		private string mBody = string.Empty;
		private string mHTMLBody = string.Empty;
		private Recipients mRecipients;
		private Attachments mAttachments;
		private Account mSendUsingAccount;
		private bool mSent;
		private DateTime mSentOn = NoDate;
		private string mSenderName = string.Empty;
		private string mSenderEmailAddress = string.Empty;
		private Inspector mInspector;

		private ItemEvents_10_SendEventHandler mSend;
		private ItemEvents_10_ReplyEventHandler mReply;
		private ItemEvents_10_ReplyAllEventHandler mReplyAll;
		private ItemEvents_10_ForwardEventHandler mForward;

		internal MailItem(Application application)
		{
			mApplication = application;
			mRecipients = new Recipients();
			mAttachments = new Attachments(this);
			mSendUsingAccount = application.Session.DefaultAccount;
		}

		#region Properties

		public OlObjectClass Class
		{
			get { return OlObjectClass.olMail; }
		}

		public string Subject
		{
			get { return mSubject; }
			set
			{
				mSubject = value;
			}
		}

		/// <summary>
		/// The plain text of the mail. Setting it makes the HTML body that text.
		/// </summary>
		public string Body
		{
			get { return mBody; }
			set
			{
				mBody = value ?? string.Empty;
				mHTMLBody = "<html><body>" + WebUtility.HtmlEncode(mBody).Replace("\r\n", "\n").Replace("\n", "<br>\r\n") + "</body></html>";
			}
		}

		/// <summary>
		/// The HTML of the mail. Setting it makes the plain body its text.
		/// </summary>
		public string HTMLBody
		{
			get { return mHTMLBody; }
			set
			{
				mHTMLBody = value ?? string.Empty;
				mBody = HtmlToText(mHTMLBody);
			}
		}

		/// <summary>
		/// The To recipients' names, separated by "; ". Setting it replaces the To recipients with
		/// the names or addresses listed, unresolved.
		/// </summary>
		public string To
		{
			get { return Names(OlMailRecipientType.olTo); }
			set { SetNames(OlMailRecipientType.olTo, value); }
		}

		/// <summary>
		/// The BCC recipients' names, as To's.
		/// </summary>
		public string BCC
		{
			get { return Names(OlMailRecipientType.olBCC); }
			set { SetNames(OlMailRecipientType.olBCC, value); }
		}

		private void SetNames(OlMailRecipientType type, string names)
		{
			foreach (Recipient recipient in mRecipients)
			{
				if (recipient.Type == (int)type)
				{
					mRecipients.Remove(recipient);
				}
			}
			foreach (string name in (names ?? string.Empty).Split(';'))
			{
				if (name.Trim().Length > 0)
				{
					mRecipients.Add(name.Trim()).Type = (int)type;
				}
			}
		}

		public Recipients Recipients
		{
			get { return mRecipients; }
		}

		public Attachments Attachments
		{
			get { return mAttachments; }
		}

		public Account SendUsingAccount
		{
			get { return mSendUsingAccount; }
		}

		public bool Sent
		{
			get { return mSent; }
		}

		public DateTime SentOn
		{
			get { return mSentOn; }
		}

		/// <summary>
		/// Empty until the mail is sent.
		/// </summary>
		public string SenderName
		{
			get { return mSenderName; }
		}

		internal Application Application
		{
			get { return mApplication; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// This Outlook keeps the mail in memory only, as it is: there is nothing more to store.
		/// </summary>
		public void Save()
		{
		}

		/// <summary>
		/// Writes the mail to Path as an HTML page: a header with From, Sent, To and Subject, then
		/// the HTML body, as Outlook's "Save As HTML" does. An unsent mail has no sender yet, and
		/// its Sent line shows the time of saving.
		/// </summary>
		public void SaveAs(string Path, object Type)
		{
			if (!Attachments.IsGiven(Type) || (OlSaveAsType)Convert.ToInt32(Type) != OlSaveAsType.olHTML)
			{
				throw new NotSupportedException("This Outlook saves mail as olHTML only.");
			}
			DateTime sent = mSent ? mSentOn : DateTime.Now;
			StringBuilder page = new StringBuilder();
			page.Append("<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\r\n");
			page.Append("<title>").Append(WebUtility.HtmlEncode(mSubject)).Append("</title>\r\n</head>\r\n<body>\r\n");
			page.Append("<div>\r\n<p><B>From:</B> ").Append(WebUtility.HtmlEncode(mSenderName)).Append("<br>\r\n");
			page.Append("<B>Sent:</B> ").Append(sent.ToString("dddd, MMMM dd, yyyy h:mm tt")).Append("<br>\r\n");
			page.Append("<B>To:</B> ").Append(WebUtility.HtmlEncode(To)).Append("<br>\r\n");
			page.Append("<B>Subject:</B> ").Append(WebUtility.HtmlEncode(mSubject)).Append("</p>\r\n</div>\r\n");
			page.Append(InnerBody()).Append("\r\n</body>\r\n</html>\r\n");
			File.WriteAllText(Path, page.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Raises Send; unless a handler cancels, the mail must have recipients that all resolve,
		/// and is then sent from its account and its window closed.
		/// </summary>
		public void Send()
		{
			bool cancel = false;
			if (mSend != null)
			{
				mSend(ref cancel);
			}
			if (cancel)
			{
				return;
			}
			if (mRecipients.Count == 0)
			{
				throw new COMException("There must be at least one name or contact group in the To, Cc, or Bcc box.");
			}
			if (!mRecipients.ResolveAll())
			{
				throw new COMException("Outlook does not recognize one or more names.");
			}
			mSent = true;
			mSentOn = DateTime.Now;
			mSenderName = mSendUsingAccount.UserName;
			mSenderEmailAddress = mSendUsingAccount.SmtpAddress;
			if (mInspector != null)
			{
				mInspector.Close(OlInspectorClose.olDiscard);
			}
		}

		/// <summary>
		/// Opens the mail in its inspector (a new one raises Inspectors.NewInspector) and activates
		/// it. This Outlook has no screen, so Modal changes nothing.
		/// </summary>
		public void Display(object Modal)
		{
			if (mInspector == null)
			{
				mInspector = mApplication.Inspectors.Open(this);
			}
			mInspector.Activate();
		}

		/// <summary>
		/// A response to the sender; null when a Reply handler cancels.
		/// </summary>
		public MailItem Reply()
		{
			MailItem response = NewResponse("RE: ");
			response.AddResolved(mSenderName, mSenderEmailAddress, OlMailRecipientType.olTo);
			bool cancel = false;
			if (mReply != null)
			{
				mReply(response, ref cancel);
			}
			return cancel ? null : response;
		}

		/// <summary>
		/// A response to the sender and the other To and CC recipients; null when a ReplyAll
		/// handler cancels.
		/// </summary>
		public MailItem ReplyAll()
		{
			MailItem response = NewResponse("RE: ");
			response.AddResolved(mSenderName, mSenderEmailAddress, OlMailRecipientType.olTo);
			foreach (Recipient recipient in mRecipients)
			{
				if (recipient.Type != (int)OlMailRecipientType.olBCC && recipient.Address != null
					&& !string.Equals(recipient.Address, mSendUsingAccount.SmtpAddress, StringComparison.OrdinalIgnoreCase)
					&& !string.Equals(recipient.Address, mSenderEmailAddress, StringComparison.OrdinalIgnoreCase))
				{
					response.AddResolved(recipient.Name, recipient.Address, (OlMailRecipientType)recipient.Type);
				}
			}
			bool cancel = false;
			if (mReplyAll != null)
			{
				mReplyAll(response, ref cancel);
			}
			return cancel ? null : response;
		}

		/// <summary>
		/// A new mail with no recipients that carries this mail and its attachments; null when a
		/// Forward handler cancels.
		/// </summary>
		public MailItem Forward()
		{
			MailItem response = NewResponse("FW: ");
			foreach (Attachment attachment in mAttachments)
			{
				response.Attachments.Add(attachment.ContentPath, attachment.Type, Missing.Value, attachment.DisplayName);
			}
			bool cancel = false;
			if (mForward != null)
			{
				mForward(response, ref cancel);
			}
			return cancel ? null : response;
		}

		#endregion Methods

		#region Events

		event ItemEvents_10_SendEventHandler ItemEvents_10_Event.Send
		{
			add { mSend += value; }
			remove { mSend -= value; }
		}

		event ItemEvents_10_ReplyEventHandler ItemEvents_10_Event.Reply
		{
			add { mReply += value; }
			remove { mReply -= value; }
		}

		event ItemEvents_10_ReplyAllEventHandler ItemEvents_10_Event.ReplyAll
		{
			add { mReplyAll += value; }
			remove { mReplyAll -= value; }
		}

		event ItemEvents_10_ForwardEventHandler ItemEvents_10_Event.Forward
		{
			add { mForward += value; }
			remove { mForward -= value; }
		}

		#endregion Events

		#region Internal

		internal void InspectorClosed()
		{
			mInspector = null;
		}

		private string Names(OlMailRecipientType type)
		{
			StringBuilder names = new StringBuilder();
			foreach (Recipient recipient in mRecipients)
			{
				if (recipient.Type == (int)type)
				{
					if (names.Length > 0)
					{
						names.Append("; ");
					}
					names.Append(recipient.Name);
				}
			}
			return names.ToString();
		}

		private void AddResolved(string name, string address, OlMailRecipientType type)
		{
			if (!string.IsNullOrEmpty(address))
			{
				Recipient recipient = mRecipients.Add(name + " <" + address + ">");
				recipient.Type = (int)type;
				recipient.Resolve();
			}
		}

		/// <summary>
		/// A new mail whose body quotes this one under a header naming its sender, date, To and
		/// subject.
		/// </summary>
		private MailItem NewResponse(string subjectPrefix)
		{
			MailItem response = new MailItem(mApplication);
			response.Subject = subjectPrefix + mSubject;
			response.HTMLBody = "<html><body><br><hr><p><b>From:</b> " + WebUtility.HtmlEncode(mSenderName)
				+ "<br><b>Sent:</b> " + (mSent ? mSentOn.ToString("dddd, MMMM dd, yyyy h:mm tt") : string.Empty)
				+ "<br><b>To:</b> " + WebUtility.HtmlEncode(To)
				+ "<br><b>Subject:</b> " + WebUtility.HtmlEncode(mSubject) + "</p>"
				+ InnerBody() + "</body></html>";
			return response;
		}

		/// <summary>
		/// What lies inside the HTML body's body element, or all of it when it has none.
		/// </summary>
		private string InnerBody()
		{
			Match inner = Regex.Match(mHTMLBody, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return inner.Success ? inner.Groups[1].Value : mHTMLBody;
		}

		/// <summary>
		/// The text of an HTML page: head, style and script dropped, line breaks where lines and
		/// blocks end, tags removed, entities decoded.
		/// </summary>
		private static string HtmlToText(string html)
		{
			string text = Regex.Replace(html, @"<(head|style|script)[^>]*>.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"[\r\n]+", " ");
			text = Regex.Replace(text, @"<br[^>]*>|</(p|div|tr|h\d|li)\s*>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", string.Empty);
			return WebUtility.HtmlDecode(text).Trim();
		}

		#endregion Internal
	}
}
