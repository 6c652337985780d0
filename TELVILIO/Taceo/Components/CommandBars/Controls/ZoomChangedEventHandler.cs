/*
 * Handler signature for PageZoomComboBox.ZoomChanged; e.Current holds the percent.
 */
namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	public delegate void ZoomChangedEventHandler(object sender, ZoomChangedEventArgs e);
}
