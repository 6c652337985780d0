// Stand-in for the Redemption library (Interop.Redemption.dll): an Outlook inspector, giving its
// Word editor.
using System;
using Microsoft.Office.Interop.Outlook;

namespace Redemption
{
	public class SafeInspector
	{
		private Inspector mItem;

		public object Item
		{
			get { return mItem; }
			set
			{
				mItem = value as Inspector;
				if (mItem == null)
				{
					throw new ArgumentException("Item must be an Outlook inspector.");
				}
			}
		}

		/// <summary>
		/// The Word document that edits the inspector's mail; null when Word is not its editor.
		/// </summary>
		public object WordEditor
		{
			get { return mItem.WordEditor; }
		}
	}
}
