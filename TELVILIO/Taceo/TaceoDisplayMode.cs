namespace TELVILIO.Taceo
{
	/// <summary>
	/// Which face the main form shows: the editor (Advanced mode), the viewer or the wizard
	/// (Basic mode).
	/// </summary>
	public enum TaceoDisplayMode
	{
		Editor,
		Viewer,
		Wizard
	}
}
