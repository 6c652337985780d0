/*
 * Handler signature for PageNumberTextBox.PageChanged; e.Current holds the page.
 */
namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	public delegate void PageChangedEventHandler(object sender, PageChangedEventArgs e);
}
