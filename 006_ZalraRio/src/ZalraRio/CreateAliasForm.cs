using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Registers an e-mail address of the user's account as an alias of this machine. The server
	/// either certifies the alias at once, or mails the address and the alias stays unactivated
	/// until a later status check. DialogResult is OK when the alias was registered, Abort when
	/// the registration failed, Cancel when the user gave up.
	/// </summary>
	public class CreateAliasForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblInstructions;
		private System.Windows.Forms.Label m_lblEmail;
		private System.Windows.Forms.TextBox m_txtEmail;
		private System.Windows.Forms.Label m_lblPassword;
		private System.Windows.Forms.TextBox m_txtPassword;
		private System.Windows.Forms.Button m_btnCreate;
		private System.Windows.Forms.Button m_btnCancel;

		public CreateAliasForm()
		{
			InitializeComponent();

			Text = Blather.String("CreateAliasTitle");
			m_lblInstructions.Text = Blather.String("CreateAliasInstructions");
			m_lblEmail.Text = Blather.String("CreateAliasEmail");
			m_lblPassword.Text = Blather.String("CreateAliasPassword");
			m_btnCreate.Text = Blather.String("CreateAliasButton");
			m_btnCancel.Text = Blather.String("CancelButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblInstructions = new System.Windows.Forms.Label();
			this.m_lblEmail = new System.Windows.Forms.Label();
			this.m_txtEmail = new System.Windows.Forms.TextBox();
			this.m_lblPassword = new System.Windows.Forms.Label();
			this.m_txtPassword = new System.Windows.Forms.TextBox();
			this.m_btnCreate = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblInstructions.Location = new System.Drawing.Point(12, 12);
			this.m_lblInstructions.Name = "m_lblInstructions";
			this.m_lblInstructions.Size = new System.Drawing.Size(336, 48);
			this.m_lblEmail.Location = new System.Drawing.Point(12, 68);
			this.m_lblEmail.Name = "m_lblEmail";
			this.m_lblEmail.Size = new System.Drawing.Size(96, 20);
			this.m_lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtEmail.Location = new System.Drawing.Point(112, 68);
			this.m_txtEmail.Name = "m_txtEmail";
			this.m_txtEmail.Size = new System.Drawing.Size(236, 20);
			this.m_txtEmail.TabIndex = 0;
			this.m_lblPassword.Location = new System.Drawing.Point(12, 96);
			this.m_lblPassword.Name = "m_lblPassword";
			this.m_lblPassword.Size = new System.Drawing.Size(96, 20);
			this.m_lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtPassword.Location = new System.Drawing.Point(112, 96);
			this.m_txtPassword.Name = "m_txtPassword";
			this.m_txtPassword.PasswordChar = '*';
			this.m_txtPassword.Size = new System.Drawing.Size(236, 20);
			this.m_txtPassword.TabIndex = 1;
			this.m_btnCreate.Location = new System.Drawing.Point(192, 128);
			this.m_btnCreate.Name = "m_btnCreate";
			this.m_btnCreate.Size = new System.Drawing.Size(75, 23);
			this.m_btnCreate.TabIndex = 2;
			this.m_btnCreate.Click += new System.EventHandler(this.m_btnCreate_Click);
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(273, 128);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 3;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnCreate;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 163);
			this.Controls.Add(this.m_lblInstructions);
			this.Controls.Add(this.m_lblEmail);
			this.Controls.Add(this.m_txtEmail);
			this.Controls.Add(this.m_lblPassword);
			this.Controls.Add(this.m_txtPassword);
			this.Controls.Add(this.m_btnCreate);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateAliasForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		private void m_btnCreate_Click(object sender, System.EventArgs e)
		{
			DebugLog.BeginMethodEntry("CreateAliasForm.Create");
			Cursor = Cursors.WaitCursor;
			try
			{
				// Forced, so that an address the server has yet to confirm is installed
				// unactivated and the server mails it; CreateNewAlias then returns false without
				// failing. Every failure throws.
				new LicenseRegistrationClient().CreateNewAlias(m_txtEmail.Text.Trim(), m_txtPassword.Text,
					HWFingerprint.pSingle.pStr, true);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				DebugLog.WriteLine("Alias creation failed: " + ex.Message);
				DialogResult = DialogResult.Abort;
			}
			finally
			{
				Cursor = Cursors.Default;
				DebugLog.EndMethodEntry();
			}
		}
	}
}
