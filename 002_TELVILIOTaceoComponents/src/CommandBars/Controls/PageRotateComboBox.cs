namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	using System;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// The viewer tool bar's rotation box: the angle in degrees followed by Symbol, with the
	/// View > Rotate menu's angles in its list. Picking an angle, or typing one and pressing Enter
	/// or leaving the box, sets Degree (held to Minimum..Maximum), which raises RotationChanged
	/// when the value differs. SetValue shows an angle without raising RotationChanged.
	/// </summary>
	public class PageRotateComboBox : ToolStripComboBox
	{
		private static readonly double[] smSteps = { 0, 45, 90, 135, 180, 225, 270, 315 };

		private double m_dDegree = 0;
		private double m_dMinimum = 0;
		private double m_dMaximum = 360;
		private string m_sSymbol = "\u00b0";
		private bool m_bUpdating = false;

		public event RotationChangedEventHandler RotationChanged;

		public PageRotateComboBox()
		{
			FillItems();
		}

		public double Degree
		{
			get
			{
				return m_dDegree;
			}
			set
			{
				bool bChanged = !m_dDegree.Equals(value);
				m_dDegree = value;
				UpdateText();
				if (bChanged)
					OnRotationChanged(new RotationChangedEventArgs(value));
			}
		}

		public double Minimum
		{
			get
			{
				return m_dMinimum;
			}
			set
			{
				m_dMinimum = value;
			}
		}

		public double Maximum
		{
			get
			{
				return m_dMaximum;
			}
			set
			{
				m_dMaximum = value;
			}
		}

		public string Symbol
		{
			get
			{
				return m_sSymbol;
			}
			set
			{
				m_sSymbol = (value == null) ? string.Empty : value;
				FillItems();
			}
		}

		public void SetValue(double degree)
		{
			m_dDegree = degree;
			UpdateText();
		}

		protected virtual void OnRotationChanged(RotationChangedEventArgs e)
		{
			if (RotationChanged != null)
				RotationChanged(this, e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (!m_bUpdating && this.SelectedIndex >= 0)
				Commit(this.Items[this.SelectedIndex].ToString());
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				Commit(this.Text);
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				UpdateText();
			}
			base.OnKeyDown(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			Commit(this.Text);
			base.OnLeave(e);
		}

		/// <summary>
		/// The shown text left as it was changes nothing, so leaving the box keeps an angle that
		/// the shown whole number only rounds. Text that is no number puts the shown value back.
		/// </summary>
		private void Commit(string text)
		{
			if (text.Equals(Format(m_dDegree)))
				return;

			double dDegree;
			string sNumber = (m_sSymbol.Length > 0) ? text.Replace(m_sSymbol, string.Empty) : text;
			if (!double.TryParse(sNumber.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out dDegree))
			{
				UpdateText();
				return;
			}

			this.Degree = Math.Max(m_dMinimum, Math.Min(dDegree, m_dMaximum));
		}

		private string Format(double degree)
		{
			return Math.Round(degree).ToString(CultureInfo.CurrentCulture) + m_sSymbol;
		}

		private void FillItems()
		{
			m_bUpdating = true;
			try
			{
				this.Items.Clear();
				foreach (double dStep in smSteps)
					this.Items.Add(Format(dStep));
			}
			finally
			{
				m_bUpdating = false;
			}
			UpdateText();
		}

		private void UpdateText()
		{
			m_bUpdating = true;
			try
			{
				this.Text = Format(m_dDegree);
			}
			finally
			{
				m_bUpdating = false;
			}
		}
	}
}
