using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Asks for the licence password when the aliases cannot be checked with the server. OK hands
	/// the typed password to the caller, Cancel gives up. The box is emptied each time the form
	/// is shown, so each try is typed afresh.
	/// </summary>
	public class AliasPasswordForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.Label m_lblPassword;
		private System.Windows.Forms.TextBox m_txtPassword;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;

		public string Message
		{
			get { return m_lblMessage.Text; }
			set { m_lblMessage.Text = value; }
		}

		public string Password
		{
			get { return m_txtPassword.Text; }
		}

		public AliasPasswordForm()
		{
			InitializeComponent();

			Text = Blather.String("AliasPasswordTitle");
			m_lblPassword.Text = Blather.String("AliasPasswordLabel");
			m_btnOK.Text = Blather.String("OKButton");
			m_btnCancel.Text = Blather.String("CancelButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_lblPassword = new System.Windows.Forms.Label();
			this.m_txtPassword = new System.Windows.Forms.TextBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(336, 64);
			this.m_lblPassword.Location = new System.Drawing.Point(12, 84);
			this.m_lblPassword.Name = "m_lblPassword";
			this.m_lblPassword.Size = new System.Drawing.Size(96, 20);
			this.m_lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtPassword.Location = new System.Drawing.Point(112, 84);
			this.m_txtPassword.Name = "m_txtPassword";
			this.m_txtPassword.PasswordChar = '*';
			this.m_txtPassword.Size = new System.Drawing.Size(236, 20);
			this.m_txtPassword.TabIndex = 0;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(192, 116);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 1;
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(273, 116);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 2;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 151);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_lblPassword);
			this.Controls.Add(this.m_txtPassword);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AliasPasswordForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				m_txtPassword.Text = "";
				m_txtPassword.Focus();
			}
			base.OnVisibleChanged(e);
		}
	}
}
