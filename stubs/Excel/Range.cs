// Stand-in for an Excel Range of one cell; indexing it gives the cell that many rows and columns on.
namespace Excel
{
	public class Range
	{
		private Worksheet mSheet;
		private int mRow;
		private int mColumn;

		internal Range(Worksheet sheet, int row, int column)
		{
			mSheet = sheet;
			mRow = row;
			mColumn = column;
		}

		public object this[object RowIndex, object ColumnIndex]
		{
			get { return new Range(mSheet, mRow + (int)RowIndex - 1, mColumn + (int)ColumnIndex - 1); }
		}

		public int Count
		{
			get { return 1; }
		}

		public object Formula
		{
			get
			{
				object formula;
				return mSheet.pFormulas.TryGetValue(Address, out formula) ? formula : string.Empty;
			}
			set { mSheet.pFormulas[Address] = value; }
		}

		public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
		{
			return Address;
		}

		private string Address
		{
			get { return "$" + (char)('A' + mColumn - 1) + "$" + mRow; }
		}
	}
}
