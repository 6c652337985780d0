// Stand-in for a Word Document: its file name and whether it counts as saved.
namespace Microsoft.Office.Interop.Word
{
	public class Document
	{
		internal string pFileName;

		internal Document(string fileName)
		{
			pFileName = fileName;
		}

		public bool Saved { get; set; } = true;
	}
}
