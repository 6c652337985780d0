namespace TELVILIO.Taceo.Core
{
	/// <summary>
	/// What happened to the open container, carried by ContainerChangeArgs.
	/// </summary>
	public enum ContainerChanges
	{
		NONE,
		SAVE,
		CLOSE,
		OTHER
	}
}
