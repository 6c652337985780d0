// Stand-in for the Office shared interop assembly (office.dll): the host's side of IRibbonUI. It
// records each control the add-in invalidates, in order, so the host knows which controls to read
// again.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public class RibbonUI : IRibbonUI
	{
		private List<string> mInvalidatedControls = new List<string>();

		public void InvalidateControl(string ControlID)
		{
			mInvalidatedControls.Add(ControlID);
		}

		public IList<string> InvalidatedControls
		{
			get { return mInvalidatedControls; }
		}
	}
}
