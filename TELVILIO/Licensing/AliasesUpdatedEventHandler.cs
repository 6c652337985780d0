namespace TELVILIO.Licensing
{
	/// <summary>
	/// Called when the validator has finished a pass over the aliases.
	/// </summary>
	public delegate void AliasesUpdatedEventHandler();
}
