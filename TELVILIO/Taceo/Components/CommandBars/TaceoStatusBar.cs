namespace TELVILIO.Taceo.Components.CommandBars
{
	using System.Windows.Forms;

	/// <summary>
	/// The status bar at the bottom of the main window's content panel.
	/// </summary>
	public class TaceoStatusBar : StatusStrip
	{
	}
}
