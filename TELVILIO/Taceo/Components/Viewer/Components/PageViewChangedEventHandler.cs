/*
 * Handler signature for PageViewPane.PageViewChanged, raised after size mode, zoom or rotation
 * changes.
 */
namespace TELVILIO.Taceo.Components.Viewer.Components
{
	public delegate void PageViewChangedEventHandler(object sender, PageViewChangedEventArgs e);
}
