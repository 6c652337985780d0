// Stand-in for Word's Documents: Open makes the opened document the active one.
namespace Microsoft.Office.Interop.Word
{
	public class Documents
	{
		internal Document pActive;

		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
			ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
			ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
			ref object Format, ref object Encoding, ref object Visible)
		{
			pActive = new Document((string)FileName);
			return pActive;
		}
	}
}
