// Stand-in for the Office shared interop assembly (office.dll): the host's record of one loaded
// COM add-in, handed to IDTExtensibility2.OnConnection as AddInInst.
namespace Microsoft.Office.Core
{
	public class COMAddIn
	{
		private string mProgId;

		public COMAddIn(string progId)
		{
			mProgId = progId;
		}

		public string ProgId
		{
			get { return mProgId; }
		}
	}
}
