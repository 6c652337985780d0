// Stand-in for an Excel Chart sheet.
namespace Excel
{
	public class Chart
	{
		public XlSheetVisibility Visible { get; } = XlSheetVisibility.xlSheetVisible;
	}
}
