/*
 * Handler signature for PageRotateComboBox.RotationChanged; e.Current holds the degrees.
 */
namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	public delegate void RotationChangedEventHandler(object sender, RotationChangedEventArgs e);
}
