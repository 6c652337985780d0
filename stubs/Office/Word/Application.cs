// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): Word's Application
// object as callers declare it.
namespace Microsoft.Office.Interop.Word
{
	public interface Application : _Application
	{
	}
}
