// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the
// attachments of one mail, 1-based as in Outlook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Microsoft.Office.Interop.Outlook
{
	public class Attachments : IEnumerable
	{
		private MailItem mParent;
		private List<Attachment> mAttachments = new List<Attachment>();

		internal Attachments(MailItem parent)
		{
			mParent = parent;
		}

		public int Count
		{
			get { return mAttachments.Count; }
		}

		public Attachment this[object Index]
		{
			get { return mAttachments[Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>
		/// Attaches the file at Source: by value (a copy, the default) or by reference. Position
		/// places the attachment in a rich-text body, which this Outlook does not show, so it is
		/// not used.
		/// </summary>
		public Attachment Add(object Source, object Type, object Position, object DisplayName)
		{
			string source = Source as string;
			if (source == null)
			{
				throw new NotSupportedException("Only files can be attached.");
			}
			if (!File.Exists(source))
			{
				throw new FileNotFoundException("Cannot find this file.", source);
			}
			OlAttachmentType type = IsGiven(Type) ? (OlAttachmentType)Convert.ToInt32(Type) : OlAttachmentType.olByValue;
			string displayName = IsGiven(DisplayName) ? (string)DisplayName : Path.GetFileName(source);
			string path;
			switch (type)
			{
				case OlAttachmentType.olByValue:
					path = Path.Combine(mParent.Application.NewStoreFolder(), Path.GetFileName(source));
					File.Copy(source, path);
					break;
				case OlAttachmentType.olByReference:
					path = Path.GetFullPath(source);
					break;
				default:
					throw new NotSupportedException("Attachment type " + type);
			}
			Attachment attachment = new Attachment(this, type, path, displayName);
			mAttachments.Add(attachment);
			return attachment;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Attachment>(mAttachments).GetEnumerator();
		}

		internal void Remove(Attachment attachment)
		{
			mAttachments.Remove(attachment);
		}

		/// <summary>
		/// COM callers pass Missing.Value for an argument they leave out.
		/// </summary>
		internal static bool IsGiven(object argument)
		{
			return argument != null && !(argument is Missing);
		}
	}
}
