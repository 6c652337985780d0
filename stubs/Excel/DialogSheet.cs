// Stand-in for an Excel dialog sheet.
namespace Excel
{
	public class DialogSheet
	{
		public XlSheetVisibility Visible { get; } = XlSheetVisibility.xlSheetVisible;
	}
}
