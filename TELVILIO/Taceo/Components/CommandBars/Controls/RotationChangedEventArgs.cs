namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	/// <summary>
	/// Carries the angle in degrees the user asked for; the box
	/// already shows it when the event is raised.
	/// </summary>
	public class RotationChangedEventArgs : System.EventArgs
	{
		private double m_dCurrent;

		public RotationChangedEventArgs(double current)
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
