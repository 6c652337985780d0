// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): the members of
// Word's Application object that the add-in calls.
namespace Microsoft.Office.Interop.Word
{
	public interface _Application
	{
		/// <summary>
		/// The document last opened; Word refuses when none is open.
		/// </summary>
		Document ActiveDocument { get; }

		/// <summary>
		/// The document or template that command bar changes are stored in.
		/// </summary>
		object CustomizationContext { get; set; }

		Documents Documents { get; }

		/// <summary>
		/// Word here has no printer, so printing prints nothing.
		/// </summary>
		void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName,
			ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType,
			ref object PrintToFile, ref object Collate, ref object FileName, ref object ActivePrinterMacGX,
			ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow,
			ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight);

		void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}
}
