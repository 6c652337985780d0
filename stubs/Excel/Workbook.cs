// Stand-in for an Excel Workbook: one empty worksheet.
namespace Excel
{
	public class Workbook
	{
		private Sheets mSheets = new Sheets();

		public Sheets Sheets
		{
			get { return mSheets; }
		}

		public bool Saved { get; set; } = true;

		public void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter,
			object PrintToFile, object Collate, object PrToFileName)
		{
		}
	}
}
