namespace TaceoAddin
{
	/// <summary>
	/// The buttons of the add-in's command bar in a mail window.
	/// </summary>
	public enum AddinButtonTypes
	{
		SEND,
		MESSAGE_BODY,
		VIEW,
		PRINT,
		EXTRACT,
		TIMING
	}
}
