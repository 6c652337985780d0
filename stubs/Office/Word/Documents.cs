// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): Word's open
// documents; Open opens a file without reading it and makes it the active document.
namespace Microsoft.Office.Interop.Word
{
	public class Documents
	{
		private ApplicationClass mApplication;

		internal Documents(ApplicationClass application)
		{
			mApplication = application;
		}

		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
			ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
			ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
			ref object Format, ref object Encoding, ref object Visible)
		{
			return mApplication.AddDocument();
		}
	}
}
