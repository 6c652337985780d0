namespace TELVILIO.Licensing
{
	/// <summary>
	/// Called when a server check finds that an alias was revoked.
	/// </summary>
	public delegate void AliasRevokedEventHandler();
}
