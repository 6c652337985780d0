// Stand-in for the Office shared interop assembly (office.dll): the host's record of one loaded
// COM add-in, handed to IDTExtensibility2.OnConnection as AddInInst.
namespace Microsoft.Office.Core
{
	public class COMAddIn
	{
		private string mProgId;
		private object mObject;
		private bool mConnect;

		public COMAddIn(string progId)
		{
			mProgId = progId;
		}

		public string ProgId
		{
			get { return mProgId; }
		}

		/// <summary>
		/// The add-in object the host created from the ProgId.
		/// </summary>
		public object Object
		{
			get { return mObject; }
			set { mObject = value; }
		}

		/// <summary>
		/// True while the add-in is loaded.
		/// </summary>
		public bool Connect
		{
			get { return mConnect; }
			set { mConnect = value; }
		}
	}
}
