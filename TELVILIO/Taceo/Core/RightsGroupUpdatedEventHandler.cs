/*
 * Declares a handler type taking the sender and a RightsGroupUpdatedEventArgs.
 */
namespace TELVILIO.Taceo.Core
{
	public delegate void RightsGroupUpdatedEventHandler(object sender, RightsGroupUpdatedEventArgs e);
}
