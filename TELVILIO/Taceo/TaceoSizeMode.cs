namespace TELVILIO.Taceo
{
	/// <summary>
	/// How the page view sizes a page: at its actual size, fitted to the view, or at the zoom
	/// percent the user chose.
	/// </summary>
	public enum TaceoSizeMode
	{
		Actual,
		BestFit,
		Custom
	}
}
