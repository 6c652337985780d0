// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): one attachment
// of a mail. A by-value attachment is a copy of the file, kept in the session's store folder; a
// by-reference attachment is the path of the file.
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public class Attachment
	{
		private Attachments mParent;
		private OlAttachmentType mType;
		private string mPath;
		private string mDisplayName;

		internal Attachment(Attachments parent, OlAttachmentType type, string path, string displayName)
		{
			mParent = parent;
			mType = type;
			mPath = path;
			mDisplayName = displayName;
		}

		public OlAttachmentType Type
		{
			get { return mType; }
		}

		public string FileName
		{
			get { return Path.GetFileName(mPath); }
		}

		public string DisplayName
		{
			get { return mDisplayName; }
		}

		/// <summary>
		/// The linked file of a by-reference attachment; empty for the others.
		/// </summary>
		public string PathName
		{
			get { return mType == OlAttachmentType.olByReference ? mPath : string.Empty; }
		}

		/// <summary>
		/// Where the attachment's content is: the stored copy, or the linked file.
		/// </summary>
		internal string ContentPath
		{
			get { return mPath; }
		}

		/// <summary>
		/// Writes the attachment's content to the path, replacing a file that is there.
		/// </summary>
		public void SaveAsFile(string Path)
		{
			File.Copy(mPath, Path, true);
		}

		/// <summary>
		/// Removes the attachment from its mail; the stored copy goes with it.
		/// </summary>
		public void Delete()
		{
			mParent.Remove(this);
			if (mType == OlAttachmentType.olByValue)
			{
				Directory.Delete(System.IO.Path.GetDirectoryName(mPath), true);
			}
		}
	}
}
