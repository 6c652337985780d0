namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	using System;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// The viewer tool bar's zoom box: the percent followed by Symbol, with the View > Zoom menu's
	/// steps in its list. Picking a step, or typing a percent and pressing Enter or leaving the
	/// box, sets Percent (held to Minimum..Maximum), which raises ZoomChanged when the value
	/// differs. SetValue shows a percent without raising ZoomChanged.
	/// </summary>
	public class PageZoomComboBox : ToolStripComboBox
	{
		private static readonly double[] smSteps = { 10, 25, 50, 75, 100, 125, 150, 175, 200, 400, 800, 1600 };

		private double m_dPercent = 100;
		private double m_dMinimum = 10;
		private double m_dMaximum = 1600;
		private string m_sSymbol = "%";
		private bool m_bUpdating = false;

		public event ZoomChangedEventHandler ZoomChanged;

		public PageZoomComboBox()
		{
			FillItems();
		}

		public double Percent
		{
			get
			{
				return m_dPercent;
			}
			set
			{
				bool bChanged = !m_dPercent.Equals(value);
				m_dPercent = value;
				UpdateText();
				if (bChanged)
					OnZoomChanged(new ZoomChangedEventArgs(value));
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

		public void SetValue(double percent)
		{
			m_dPercent = percent;
			UpdateText();
		}

		protected virtual void OnZoomChanged(ZoomChangedEventArgs e)
		{
			if (ZoomChanged != null)
				ZoomChanged(this, e);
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
		/// The shown text left as it was changes nothing, so leaving the box after Best Fit keeps
		/// the fitted percent. Text that is no number puts the shown value back.
		/// </summary>
		private void Commit(string text)
		{
			if (text.Equals(Format(m_dPercent)))
				return;

			double dPercent;
			string sNumber = (m_sSymbol.Length > 0) ? text.Replace(m_sSymbol, string.Empty) : text;
			if (!double.TryParse(sNumber.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out dPercent))
			{
				UpdateText();
				return;
			}

			this.Percent = Math.Max(m_dMinimum, Math.Min(dPercent, m_dMaximum));
		}

		private string Format(double percent)
		{
			return Math.Round(percent).ToString(CultureInfo.CurrentCulture) + m_sSymbol;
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
				this.Text = Format(m_dPercent);
			}
			finally
			{
				m_bUpdating = false;
			}
		}
	}
}
