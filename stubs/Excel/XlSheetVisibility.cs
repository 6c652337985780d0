// Stand-in for Excel's XlSheetVisibility.
namespace Excel
{
	public enum XlSheetVisibility
	{
		xlSheetVisible = -1,
		xlSheetHidden = 0,
		xlSheetVeryHidden = 2
	}
}
