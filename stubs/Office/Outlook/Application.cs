// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): one running
// Outlook, in memory, with its profile (a user and the SMTP address of the account), its main
// window (the explorer), its open inspectors, and a store folder on disk that holds attachment
// contents.
using System;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public class Application
	{
		/// <summary>
		/// The Outlook running in this process, whose session Redemption shares.
		/// </summary>
		internal static Application sRunning;

		private NameSpace mSession;
		private Inspectors mInspectors;
		private Explorer mExplorer;
		private Inspector mActiveInspector;
		private OlEditorType mEditorType = OlEditorType.olEditorHTML;
		private string mStorePath;

		public Application(string userName, string smtpAddress)
		{
			mSession = new NameSpace(new Account(userName, smtpAddress));
			mInspectors = new Inspectors(this);
			mExplorer = new Explorer();
			mStorePath = Path.Combine(Path.GetTempPath(), "OutlookStandIn", Guid.NewGuid().ToString("N"));
			sRunning = this;
		}

		public NameSpace Session
		{
			get { return mSession; }
		}

		public Inspectors Inspectors
		{
			get { return mInspectors; }
		}

		/// <summary>
		/// The editor that new inspectors edit mail with (Outlook's mail editor option): HTML,
		/// or Word.
		/// </summary>
		public OlEditorType EditorType
		{
			get { return mEditorType; }
			set { mEditorType = value; }
		}

		/// <summary>
		/// The inspector last activated, or null when none is open.
		/// </summary>
		public Inspector ActiveInspector()
		{
			return mActiveInspector;
		}

		public Explorer ActiveExplorer()
		{
			return mExplorer;
		}

		public object CreateItem(OlItemType ItemType)
		{
			return new MailItem(this);
		}

		/// <summary>
		/// Closes every inspector without saving and removes the store folder.
		/// </summary>
		public void Quit()
		{
			foreach (Inspector inspector in mInspectors)
			{
				inspector.Close(OlInspectorClose.olDiscard);
			}
			if (Directory.Exists(mStorePath))
			{
				Directory.Delete(mStorePath, true);
			}
			if (sRunning == this)
			{
				sRunning = null;
			}
		}

		internal void Activated(Inspector inspector)
		{
			mActiveInspector = inspector;
		}

		internal void Closed(Inspector inspector)
		{
			mInspectors.Remove(inspector);
			if (mActiveInspector == inspector)
			{
				mActiveInspector = null;
			}
		}

		/// <summary>
		/// A new empty folder in the store, for one attachment's content.
		/// </summary>
		internal string NewStoreFolder()
		{
			string folder = Path.Combine(mStorePath, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
