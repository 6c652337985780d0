// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the items
// selected in an explorer when it was read, 1-based as in Outlook.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class Selection : IEnumerable
	{
		private List<object> mItems;

		internal Selection(IEnumerable<object> items)
		{
			mItems = new List<object>(items);
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		public object this[object Index]
		{
			get { return mItems[System.Convert.ToInt32(Index) - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}
	}
}
