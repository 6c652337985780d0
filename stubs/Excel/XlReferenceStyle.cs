// Stand-in for Excel's XlReferenceStyle.
namespace Excel
{
	public enum XlReferenceStyle
	{
		xlA1 = 1
	}
}
