// Stand-in for Excel's Application: it opens every workbook as one empty visible worksheet, and
// has no printer, so printing prints nothing.
namespace Excel
{
	public class Application
	{
		private Workbooks mWorkbooks = new Workbooks();

		public Workbooks Workbooks
		{
			get { return mWorkbooks; }
		}

		public string ActivePrinter { get; set; } = string.Empty;

		public void Quit()
		{
		}
	}
}
