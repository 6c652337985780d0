// Stand-in for Excel's Workbooks.
namespace Excel
{
	public class Workbooks
	{
		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
			object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter,
			object Editable, object Notify, object Converter, object AddToMru)
		{
			// Ignores the file and every option, unlike Excel, which opens the named workbook.
			return new Workbook();
		}
	}
}
