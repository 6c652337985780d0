namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	/// <summary>
	/// Carries the page number the user asked for; the box
	/// already shows it when the event is raised.
	/// </summary>
	public class PageChangedEventArgs : System.EventArgs
	{
		private int m_nCurrent;

		public PageChangedEventArgs(int current)
		{
			m_nCurrent = current;
		}

		public int Current
		{
			get
			{
				return m_nCurrent;
			}
		}
	}
}
