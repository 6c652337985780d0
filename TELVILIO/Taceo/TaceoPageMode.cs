namespace TELVILIO.Taceo
{
	/// <summary>
	/// How many pages the page view shows at once.
	/// </summary>
	public enum TaceoPageMode
	{
		Single
	}
}
