namespace TELVILIO.Taceo.Components.Viewer.Components
{
	/// <summary>
	/// Raised by the page view after its size mode, zoom or rotation changed; the new values are
	/// read back from the page view itself.
	/// </summary>
	public class PageViewChangedEventArgs : System.EventArgs
	{
		public PageViewChangedEventArgs()
		{
		}
	}
}
