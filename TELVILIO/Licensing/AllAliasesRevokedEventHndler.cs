namespace TELVILIO.Licensing
{
	/// <summary>
	/// Called when the validator has revoked every alias on this machine.
	/// </summary>
	public delegate void AllAliasesRevokedEventHndler();
}
