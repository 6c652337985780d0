// Stand-in for the Office shared interop assembly (office.dll): a custom task pane. The add-in only
// declares a field of this type.
namespace Microsoft.Office.Core
{
	public interface CustomTaskPane
	{
	}
}
