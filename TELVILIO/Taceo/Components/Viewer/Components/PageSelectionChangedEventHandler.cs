/*
 * Handler signature for events that carry a PageSelectionChangedEventArgs.
 */
namespace TELVILIO.Taceo.Components.Viewer.Components
{
	public delegate void PageSelectionChangedEventHandler(object sender, PageSelectionChangedEventArgs e);
}
