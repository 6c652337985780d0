// Stand-in for Word's creatable Application class.
namespace Microsoft.Office.Interop.Word
{
	public class ApplicationClass : Application
	{
	}
}
