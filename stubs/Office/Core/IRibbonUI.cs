// Stand-in for the Office shared interop assembly (office.dll): the loaded ribbon, handed to the
// onLoad callback.
namespace Microsoft.Office.Core
{
	public interface IRibbonUI
	{
		/// <summary>
		/// Asks Office to call the control's get... callbacks again.
		/// </summary>
		void InvalidateControl(string ControlID);
	}
}
