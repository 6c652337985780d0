// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): one open Word
// document.
namespace Microsoft.Office.Interop.Word
{
	public class Document
	{
		private Application mApplication;

		internal Document(Application application)
		{
			mApplication = application;
		}

		/// <summary>
		/// The Word instance the document is open in.
		/// </summary>
		public Application Application
		{
			get { return mApplication; }
		}

		/// <summary>
		/// Whether the document counts as saved.
		/// </summary>
		public bool Saved { get; set; } = true;
	}
}
