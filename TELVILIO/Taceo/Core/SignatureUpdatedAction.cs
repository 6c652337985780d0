namespace TELVILIO.Taceo.Core
{
	/// <summary>
	/// What happened to a signature line or signature, carried by SignatureUpdatedEventArgs.
	/// </summary>
	public enum SignatureUpdatedAction
	{
		ADD,
		REMOVE,
		CLEAR,
		NONE,
		REFRESH
	}
}
