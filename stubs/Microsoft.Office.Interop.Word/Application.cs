// Stand-in for Word's Application: it opens documents without reading them, and has no printer,
// so PrintOut prints nothing.
namespace Microsoft.Office.Interop.Word
{
	public class Application
	{
		private Documents mDocuments = new Documents();

		public Documents Documents
		{
			get { return mDocuments; }
		}

		public Document ActiveDocument
		{
			get { return mDocuments.pActive; }
		}

		public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName,
			ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType,
			ref object PrintToFile, ref object Collate, ref object FileName, ref object ActivePrinterMacGX,
			ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow,
			ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight)
		{
		}

		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
		}
	}
}
