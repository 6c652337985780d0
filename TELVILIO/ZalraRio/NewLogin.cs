using System;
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
	public class NewLogin : AccountForm
	{
		public NewLogin()
			: base("NewLogin", "LoginFormTitle", "LoginFormInstructions", "LoginFormEmail", "LoginFormPassword",
				"m_btnLogin", "LoginFormLoginButton")
		{
			m_btnAction.Click += new System.EventHandler(this.m_btnLogin_Click);
		}

		private void m_btnLogin_Click(object sender, System.EventArgs e)
		{
			RunAction("NewLogin.Login", "Login failed: ", delegate
			{
				string email = Email;
				// The password leaves the machine only as its hash; the licence's own password check
				// is made against the same hash.
				string passwordHash = HashUtil.StringToHashString(Password);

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
			});
		}
	}
}
