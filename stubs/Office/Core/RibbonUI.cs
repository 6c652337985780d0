// Stand-in for the Office shared interop assembly (office.dll): the host's side of IRibbonUI. The
// stand-in host reads a control's state through its callbacks each time it shows it, so an
// invalidated control has nothing to redo.
namespace Microsoft.Office.Core
{
	public class RibbonUI : IRibbonUI
	{
		public void InvalidateControl(string ControlID)
		{
		}
	}
}
