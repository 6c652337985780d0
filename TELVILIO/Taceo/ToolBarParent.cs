namespace TELVILIO.Taceo
{
	/// <summary>
	/// The edge of the main window a tool strip panel stands on; ContentPanel tags each panel
	/// with it.
	/// </summary>
	public enum ToolBarParent
	{
		TOP,
		BOTTOM,
		LEFT,
		RIGHT
	}
}
