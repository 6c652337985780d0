// Stand-in for Excel's XlSheetVisibility.
namespace Excel
{
	public enum XlSheetVisibility
	{
		xlSheetVisible = -1
	}
}
