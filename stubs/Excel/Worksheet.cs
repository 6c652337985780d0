// Stand-in for an Excel Worksheet: cells hold the formulas set on them.
using System.Collections.Generic;

namespace Excel
{
	public class Worksheet
	{
		internal Dictionary<string, object> pFormulas = new Dictionary<string, object>();
		private Range mCells;

		public Worksheet()
		{
			mCells = new Range(this, 1, 1);
		}

		public XlSheetVisibility Visible { get; } = XlSheetVisibility.xlSheetVisible;

		public Range Cells
		{
			get { return mCells; }
		}

		/// <summary>
		/// The stand-in's sheets use the first cell only.
		/// </summary>
		public Range UsedRange
		{
			get { return new Range(this, 1, 1); }
		}
	}
}
