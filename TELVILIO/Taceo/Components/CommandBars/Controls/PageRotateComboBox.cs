namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	/// <summary>
	/// The viewer tool bar's rotation box: the angle in degrees followed by Symbol, with the
	/// View > Rotate menu's angles in its list. An angle picked or typed sets Degree, which raises
	/// RotationChanged when the value differs (see PageValueComboBox).
	/// </summary>
	public class PageRotateComboBox : PageValueComboBox
	{
		private static readonly double[] smSteps = { 0, 45, 90, 135, 180, 225, 270, 315 };

		public event RotationChangedEventHandler RotationChanged;

		public PageRotateComboBox()
			: base(smSteps, 0, 0, 360, "\u00b0")
		{
		}

		public double Degree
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
			OnRotationChanged(new RotationChangedEventArgs(value));
		}

		protected virtual void OnRotationChanged(RotationChangedEventArgs e)
		{
			if (RotationChanged != null)
				RotationChanged(this, e);
		}
	}
}
