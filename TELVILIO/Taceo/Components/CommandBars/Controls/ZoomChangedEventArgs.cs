namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	/// <summary>
	/// Carries the zoom percent the user asked for; the box
	/// already shows it when the event is raised.
	/// </summary>
	public class ZoomChangedEventArgs : System.EventArgs
	{
		private double m_dCurrent;

		public ZoomChangedEventArgs(double current)
		{
			m_dCurrent = current;
		}

		public double Current
		{
			get
			{
				return m_dCurrent;
			}
		}
	}
}
