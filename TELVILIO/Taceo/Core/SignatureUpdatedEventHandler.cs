/*
 * Declares a handler type taking the sender and a SignatureUpdatedEventArgs.
 */
namespace TELVILIO.Taceo.Core
{
	public delegate void SignatureUpdatedEventHandler(object sender, SignatureUpdatedEventArgs e);
}
