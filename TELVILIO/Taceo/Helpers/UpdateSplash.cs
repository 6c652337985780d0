namespace TELVILIO.Taceo.Helpers
{
	/// <summary>
	/// Called on each splash timer tick to show the next feedback frame.
	/// </summary>
	public delegate void UpdateSplash();
}
