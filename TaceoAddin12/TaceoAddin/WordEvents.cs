using System;

using TaceoAddin12;

namespace TaceoAddin
{
	/// <summary>
	/// The Word side of a mail window whose editor is Word: once the add-in is attached to that
	/// Word, the mail item in front sets itself up there (its command bar goes into the mail's
	/// document).
	/// </summary>
	public class WordEvents
	{
		private static WordEvents mSingle = new WordEvents();

		public static WordEvents Singleton
		{
			get { return mSingle; }
		}

		public void Attach(Microsoft.Office.Interop.Word.Application app)
		{
			AddinMailItem mailItem = OutlookState.Singleton.CurrentOLInspector;
			if (mailItem != null)
			{
				mailItem.VerifyMailContext(app);
			}
		}
	}
}
