namespace TELVILIO.Taceo.Components.CommandBars
{
	using System.Windows.Forms;

	/// <summary>
	/// The standard tool bar at the top of the main window. The View > Toolbars menu shows and
	/// hides it, and keeps Hidden, the user's choice, beside its Visible state.
	/// </summary>
	public class TaceoToolBar : ToolStrip
	{
		internal bool Hidden;
	}
}
