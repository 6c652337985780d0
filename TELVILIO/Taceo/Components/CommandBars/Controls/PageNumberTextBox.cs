namespace TELVILIO.Taceo.Components.CommandBars.Controls
{
	using System;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// The viewer tool bar's page box, showing "current of total" with Preposition between the
	/// numbers. A page number typed in becomes the current page when the user presses Enter or
	/// leaves the box: it is held to 1..TotalPages and raises PageChanged if it differs from the
	/// page shown. SetValue shows a page without raising PageChanged.
	/// </summary>
	public class PageNumberTextBox : ToolStripTextBox
	{
		private int m_nCurrentPage = 0;
		private int m_nTotalPages = 0;
		private string m_sPreposition = " of ";

		public event PageChangedEventHandler PageChanged;

		public int CurrentPage
		{
			get
			{
				return m_nCurrentPage;
			}
			set
			{
				bool bChanged = !m_nCurrentPage.Equals(value);
				m_nCurrentPage = value;
				UpdateText();
				if (bChanged)
					OnPageChanged(new PageChangedEventArgs(value));
			}
		}

		public int TotalPages
		{
			get
			{
				return m_nTotalPages;
			}
			set
			{
				m_nTotalPages = value;
				UpdateText();
			}
		}

		public string Preposition
		{
			get
			{
				return m_sPreposition;
			}
			set
			{
				m_sPreposition = (value == null) ? string.Empty : value;
				UpdateText();
			}
		}

		public void SetValue(int page)
		{
			m_nCurrentPage = page;
			UpdateText();
		}

		protected virtual void OnPageChanged(PageChangedEventArgs e)
		{
			if (PageChanged != null)
				PageChanged(this, e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			PageValueComboBox.HandleKey(e, Commit, UpdateText);
			base.OnKeyDown(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			Commit();
			base.OnLeave(e);
		}

		/// <summary>
		/// Reads the number at the start of the text, so "5" and "5 of 10" both ask for page 5.
		/// Text that starts with no number, or a document without pages, puts the shown value
		/// back.
		/// </summary>
		private void Commit()
		{
			string sText = this.Text.Trim();
			int nDigits = 0;
			while (nDigits < sText.Length && char.IsDigit(sText[nDigits]))
				nDigits++;

			int nPage;
			if (nDigits == 0 || m_nTotalPages < 1 ||
				!int.TryParse(sText.Substring(0, nDigits), NumberStyles.None, CultureInfo.InvariantCulture, out nPage))
			{
				UpdateText();
				return;
			}

			this.CurrentPage = Math.Max(1, Math.Min(nPage, m_nTotalPages));
		}

		private void UpdateText()
		{
			this.Text = m_nCurrentPage.ToString(CultureInfo.CurrentCulture) + m_sPreposition + m_nTotalPages.ToString(CultureInfo.CurrentCulture);
		}
	}
}
