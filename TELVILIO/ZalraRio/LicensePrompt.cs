using System;
using System.Collections;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Asks the user to pick one of the e-mail addresses licensed on this machine. Result is OK
	/// only when the user confirmed a picked address.
	/// </summary>
	public class LicensePrompt : DialogForm
	{
		private System.Windows.Forms.ComboBox m_cboAddresses = new ComboBox();
		private System.Windows.Forms.Button m_btnOK = NewButton("m_btnOK", Blather.String("OKButton"), DialogResult.None, 232, 144, 1);
		private DialogResult m_eResult = DialogResult.Cancel;

		public DialogResult Result
		{
			get { return m_eResult; }
		}

		/// <summary>
		/// The picked address, or an empty string when none is picked.
		/// </summary>
		public string SelectedEmailAddress
		{
			get { return Convert.ToString(m_cboAddresses.SelectedItem); }
		}

		public LicensePrompt(string text, IList validAddresses)
		{
			m_cboAddresses.DropDownStyle = ComboBoxStyle.DropDownList;
			m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			AcceptButton = m_btnOK;
			Button cancel = NewCancelButton(313, 144, 2);
			cancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			Frame("LicensePrompt", 400, 179, true, MessageLabel(12, 376, 96),
				Place(m_cboAddresses, "m_cboAddresses", 12, 112, 376, 21, 0), m_btnOK, cancel);
			Text = Blather.String("LicensePromptTitle");
			m_lblMessage.Text = text;
			foreach (object address in validAddresses)
			{
				m_cboAddresses.Items.Add(address);
			}
			if (m_cboAddresses.Items.Count > 0)
			{
				m_cboAddresses.SelectedIndex = 0;
			}
			m_btnOK.Enabled = m_cboAddresses.SelectedIndex >= 0;
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			m_eResult = DialogResult.OK;
			DialogResult = DialogResult.OK;
		}

		private void m_btnCancel_Click(object sender, System.EventArgs e)
		{
			m_eResult = DialogResult.Cancel;
			DialogResult = DialogResult.Cancel;
		}
	}
}
