/*
 * Handler signature for DocumentsPane.SelectionChanged, carrying the newly active document.
 */
namespace TELVILIO.Taceo.Components.Viewer.Components
{
	public delegate void DocumentSelectionChangedEventHandler(object sender, DocumentSelectionChangedEventArgs e);
}
