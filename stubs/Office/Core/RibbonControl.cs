// Stand-in for the Office shared interop assembly (office.dll): the host's side of IRibbonControl,
// one control of the ribbon XML in one window.
namespace Microsoft.Office.Core
{
	public class RibbonControl : IRibbonControl
	{
		private string mId;
		private object mContext;
		private string mTag;

		public RibbonControl(string id, object context, string tag)
		{
			mId = id;
			mContext = context;
			mTag = tag;
		}

		public string Id
		{
			get { return mId; }
		}

		public object Context
		{
			get { return mContext; }
		}

		public string Tag
		{
			get { return mTag; }
		}
	}
}
