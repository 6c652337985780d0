using System;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Registers an e-mail address of the user's account as an alias of this machine. The server
	/// either certifies the alias at once, or mails the address and the alias stays unactivated
	/// until a later status check. DialogResult is OK when the alias was registered, Abort when
	/// the registration failed, Cancel when the user gave up.
	/// </summary>
	public class CreateAliasForm : AccountForm
	{
		public CreateAliasForm()
			: base("CreateAliasForm", "CreateAliasTitle", "CreateAliasInstructions", "CreateAliasEmail", "CreateAliasPassword",
				"m_btnCreate", "CreateAliasButton")
		{
			m_btnAction.Click += new System.EventHandler(this.m_btnCreate_Click);
		}

		private void m_btnCreate_Click(object sender, System.EventArgs e)
		{
			RunAction("CreateAliasForm.Create", "Alias creation failed: ", delegate
			{
				// Forced, so that an address the server has yet to confirm is installed
				// unactivated and the server mails it; CreateNewAlias then returns false without
				// failing. Every failure throws.
				new LicenseRegistrationClient().CreateNewAlias(Email, Password,
					HWFingerprint.pSingle.pStr, true);
			});
		}
	}
}
