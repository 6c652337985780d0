using System;
using System.Collections;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Asks the user to pick one of the e-mail addresses licensed on this machine. Result is OK
	/// only when the user confirmed a picked address.
	/// </summary>
	public class LicensePrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.ComboBox m_cboAddresses;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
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
			InitializeComponent();
			Text = Blather.String("LicensePromptTitle");
			m_btnOK.Text = Blather.String("OKButton");
			m_btnCancel.Text = Blather.String("CancelButton");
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_cboAddresses = new System.Windows.Forms.ComboBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(376, 96);
			this.m_cboAddresses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cboAddresses.Location = new System.Drawing.Point(12, 112);
			this.m_cboAddresses.Name = "m_cboAddresses";
			this.m_cboAddresses.Size = new System.Drawing.Size(376, 21);
			this.m_cboAddresses.TabIndex = 0;
			this.m_btnOK.Location = new System.Drawing.Point(232, 144);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			this.m_btnCancel.Location = new System.Drawing.Point(313, 144);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 179);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_cboAddresses);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicensePrompt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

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
