using System;
using System.Windows.Forms;
using TELVILIO;
using TELVILIO.Licensing;

namespace ZalraRio
{
	/// <summary>
	/// Logs the user in to the licensing server with the account's e-mail address and password,
	/// fetches the hardware licence bought for this machine and installs it once its server
	/// signature checks. DialogResult is OK when a valid licence was installed, Abort when the
	/// login or the licence failed, Cancel when the user gave up.
	/// </summary>
	public class NewLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblInstructions;
		private System.Windows.Forms.Label m_lblEmail;
		private System.Windows.Forms.TextBox m_txtEmail;
		private System.Windows.Forms.Label m_lblPassword;
		private System.Windows.Forms.TextBox m_txtPassword;
		private System.Windows.Forms.Button m_btnLogin;
		private System.Windows.Forms.Button m_btnCancel;

		public NewLogin()
		{
			InitializeComponent();

			Text = Blather.String("LoginFormTitle");
			m_lblInstructions.Text = Blather.String("LoginFormInstructions");
			m_lblEmail.Text = Blather.String("LoginFormEmail");
			m_lblPassword.Text = Blather.String("LoginFormPassword");
			m_btnLogin.Text = Blather.String("LoginFormLoginButton");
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
			this.m_btnLogin = new System.Windows.Forms.Button();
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
			this.m_btnLogin.Location = new System.Drawing.Point(192, 128);
			this.m_btnLogin.Name = "m_btnLogin";
			this.m_btnLogin.Size = new System.Drawing.Size(75, 23);
			this.m_btnLogin.TabIndex = 2;
			this.m_btnLogin.Click += new System.EventHandler(this.m_btnLogin_Click);
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(273, 128);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
			this.m_btnCancel.TabIndex = 3;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnLogin;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 163);
			this.Controls.Add(this.m_lblInstructions);
			this.Controls.Add(this.m_lblEmail);
			this.Controls.Add(this.m_txtEmail);
			this.Controls.Add(this.m_lblPassword);
			this.Controls.Add(this.m_txtPassword);
			this.Controls.Add(this.m_btnLogin);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewLogin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		private void m_btnLogin_Click(object sender, System.EventArgs e)
		{
			DebugLog.BeginMethodEntry("NewLogin.Login");
			string email = m_txtEmail.Text.Trim();
			// The password leaves the machine only as its hash; the licence's own password check
			// is made against the same hash.
			string passwordHash = HashUtil.StringToHashString(m_txtPassword.Text);

			Cursor = Cursors.WaitCursor;
			try
			{
				LicenseRegistrationClient lrc = new LicenseRegistrationClient();
				AsymmetricKeyPairRSA keypair = new AsymmetricKeyPairRSA();

				// Login throws when the server refuses the account.
				lrc.Login(email, passwordHash, keypair);

				HWLicenseStatusResponse status = lrc.SendHWLicenseStatusRequest(email, passwordHash,
					HWFingerprint.pSingle.pStr, ComputerName.GetComputerName(), keypair);

				// Only a licence signed by the server for this machine is installed.
				if (!status.License.IsValid())
				{
					throw new Exception("The licence sent by the server is not valid for this computer.");
				}
				SerialMgr.SerialToFile(HWLicense.GetLicenseFileName(), status.License);
				LicenseClientAPI.pSingle.Update();

				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				DebugLog.WriteLine("Login failed: " + ex.Message);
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
