// Stand-in for Excel's Sheets: enumerates the sheets of a workbook.
using System.Collections;

namespace Excel
{
	public class Sheets : IEnumerable
	{
		private object[] mSheets = new object[] { new Worksheet() };

		public IEnumerator GetEnumerator()
		{
			return mSheets.GetEnumerator();
		}
	}
}
