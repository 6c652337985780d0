namespace TELVILIO.Taceo
{
	/// <summary>
	/// How the page view applies a new degree value: not at all, a step clockwise, a step
	/// counterclockwise, or as an absolute angle from zero.
	/// </summary>
	public enum TaceoRotationMode
	{
		RotateOff,
		RotateCW,
		RotateCCW,
		RotateFromZero
	}
}
