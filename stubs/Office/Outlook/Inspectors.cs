// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the open
// inspector windows. Opening one raises NewInspector before it is activated, as in Outlook.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class Inspectors : IEnumerable
	{
		private Application mApplication;
		private List<Inspector> mInspectors = new List<Inspector>();

		public event InspectorsEvents_NewInspectorEventHandler NewInspector;

		internal Inspectors(Application application)
		{
			mApplication = application;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Inspector>(mInspectors).GetEnumerator();
		}

		internal Inspector Open(MailItem item)
		{
			Inspector inspector = new Inspector(mApplication, item);
			mInspectors.Add(inspector);
			if (NewInspector != null)
			{
				NewInspector(inspector);
			}
			return inspector;
		}

		internal void Remove(Inspector inspector)
		{
			mInspectors.Remove(inspector);
		}
	}
}
