// Stand-in for the Office shared interop assembly (office.dll): an add-in that gives Office the
// ribbon XML for a ribbon ID.
namespace Microsoft.Office.Core
{
	public interface IRibbonExtensibility
	{
		string GetCustomUI(string RibbonID);
	}
}
