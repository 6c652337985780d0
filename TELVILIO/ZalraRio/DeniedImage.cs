namespace ZalraRio
{
	/// <summary>
	/// The pictures a rights denial can show; ImageManager maps each to its image resource.
	/// </summary>
	public enum DeniedImage
	{
		accessDenied,
		exportDenied,
		forwardDenied,
		genericDenied,
		printDenied,
		screenCaptureDenied,
		timeExpired,
		viewDenied,
		/// <summary>
		/// The Print Screen key was pressed: a screen capture denial.
		/// </summary>
		PrintDown = screenCaptureDenied
	}
}
