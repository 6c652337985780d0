namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	using System;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// What the viewer tool bar's zoom and rotation boxes share: a value shown as a whole number
	/// followed by Symbol, with the matching menu's steps in the list. Picking a step, or typing
	/// a value and pressing Enter or leaving the box, sets Value (held to Minimum..Maximum), which
	/// raises the box's change event through OnValueChanged when the value differs. SetValue
	/// shows a value without raising it.
	/// </summary>
	public abstract class PageValueComboBox : ToolStripComboBox
	{
		private double[] m_dSteps;
		private double m_dValue;
		private double m_dMinimum;
		private double m_dMaximum;
		private string m_sSymbol;
		private bool m_bUpdating = false;

		protected PageValueComboBox(double[] steps, double value, double minimum, double maximum, string symbol)
		{
			m_dSteps = steps;
			m_dValue = value;
			m_dMinimum = minimum;
			m_dMaximum = maximum;
			m_sSymbol = symbol;
			FillItems();
		}

		protected double Value
		{
			get
			{
				return m_dValue;
			}
			set
			{
				bool bChanged = !m_dValue.Equals(value);
				m_dValue = value;
				UpdateText();
				if (bChanged)
					OnValueChanged(value);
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

		public void SetValue(double value)
		{
			m_dValue = value;
			UpdateText();
		}

		/// <summary>
		/// Raises the box's own change event for the value the user asked for.
		/// </summary>
		protected abstract void OnValueChanged(double value);

		/// <summary>
		/// The key handling of the tool bar's typed boxes (this one and PageNumberTextBox): Enter
		/// commits the text and is used up, Escape puts the shown value back.
		/// </summary>
		internal static void HandleKey(KeyEventArgs e, MethodInvoker commit, MethodInvoker restore)
		{
			if (e.KeyCode == Keys.Enter)
			{
				commit();
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				restore();
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (!m_bUpdating && this.SelectedIndex >= 0)
				Commit(this.Items[this.SelectedIndex].ToString());
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			HandleKey(e, delegate { Commit(this.Text); }, UpdateText);
			base.OnKeyDown(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			Commit(this.Text);
			base.OnLeave(e);
		}

		/// <summary>
		/// The shown text left as it was changes nothing, so leaving the box keeps a value that
		/// the shown whole number only rounds (the fitted percent after Best Fit, say). Text that
		/// is no number puts the shown value back.
		/// </summary>
		private void Commit(string text)
		{
			if (text.Equals(Format(m_dValue)))
				return;

			double dValue;
			string sNumber = (m_sSymbol.Length > 0) ? text.Replace(m_sSymbol, string.Empty) : text;
			if (!double.TryParse(sNumber.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out dValue))
			{
				UpdateText();
				return;
			}

			this.Value = Math.Max(m_dMinimum, Math.Min(dValue, m_dMaximum));
		}

		private string Format(double value)
		{
			return Math.Round(value).ToString(CultureInfo.CurrentCulture) + m_sSymbol;
		}

		private void FillItems()
		{
			m_bUpdating = true;
			try
			{
				this.Items.Clear();
				foreach (double dStep in m_dSteps)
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
				this.Text = Format(m_dValue);
			}
			finally
			{
				m_bUpdating = false;
			}
		}
	}
}
