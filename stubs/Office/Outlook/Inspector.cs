// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the window one
// mail is open in, with its own command bars. When Word is the mail editor, WordEditor is the Word
// document that edits the mail.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public class Inspector : InspectorEvents_10_Event
	{
		private Application mApplication;
		private MailItem mItem;
		private CommandBars mCommandBars = new CommandBars();
		private OlEditorType mEditorType;
		private object mWordEditor;

		private InspectorEvents_10_ActivateEventHandler mActivate;
		private InspectorEvents_10_CloseEventHandler mClose;

		internal Inspector(Application application, MailItem item)
		{
			mApplication = application;
			mItem = item;
			mEditorType = application.EditorType;
			if (mEditorType == OlEditorType.olEditorWord)
			{
				mWordEditor = new Microsoft.Office.Interop.Word.ApplicationClass().AddDocument();
			}
		}

		public object CurrentItem
		{
			get { return mItem; }
		}

		public CommandBars CommandBars
		{
			get { return mCommandBars; }
		}

		/// <summary>
		/// The Word document of a Word-edited mail; null otherwise.
		/// </summary>
		public object WordEditor
		{
			get { return mWordEditor; }
		}

		public bool IsWordMail()
		{
			return mEditorType == OlEditorType.olEditorWord;
		}

		/// <summary>
		/// Brings the window to the front: it becomes the active inspector and raises Activate.
		/// </summary>
		public void Activate()
		{
			mApplication.Activated(this);
			if (mActivate != null)
			{
				mActivate();
			}
		}

		/// <summary>
		/// Closes the window, the mail as it is (the add-in closes with olDiscard); raises Close.
		/// </summary>
		public void Close(OlInspectorClose SaveMode)
		{
			if (mClose != null)
			{
				mClose();
			}
			mItem.InspectorClosed();
			mApplication.Closed(this);
		}

		event InspectorEvents_10_ActivateEventHandler InspectorEvents_10_Event.Activate
		{
			add { mActivate += value; }
			remove { mActivate -= value; }
		}

		event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close
		{
			add { mClose += value; }
			remove { mClose -= value; }
		}
	}
}
