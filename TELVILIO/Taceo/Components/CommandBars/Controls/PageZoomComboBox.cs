namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	/// <summary>
	/// The viewer tool bar's zoom box: the percent followed by Symbol, with the View > Zoom menu's
	/// steps in its list. A percent picked or typed sets Percent, which raises ZoomChanged when
	/// the value differs (see PageValueComboBox).
	/// </summary>
	public class PageZoomComboBox : PageValueComboBox
	{
		private static readonly double[] smSteps = { 10, 25, 50, 75, 100, 125, 150, 175, 200, 400, 800, 1600 };

		public event ZoomChangedEventHandler ZoomChanged;

		public PageZoomComboBox()
			: base(smSteps, 100, 10, 1600, "%")
		{
		}

		public double Percent
		{
			get
			{
				return this.Value;
			}
			set
			{
				this.Value = value;
			}
		}

		protected override void OnValueChanged(double value)
		{
			OnZoomChanged(new ZoomChangedEventArgs(value));
		}

		protected virtual void OnZoomChanged(ZoomChangedEventArgs e)
		{
			if (ZoomChanged != null)
				ZoomChanged(this, e);
		}
	}
}
