// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the mail
// account of the profile, that mail is sent with.
namespace Microsoft.Office.Interop.Outlook
{
	public class Account
	{
		private string mUserName;
		private string mSmtpAddress;

		internal Account(string userName, string smtpAddress)
		{
			mUserName = userName;
			mSmtpAddress = smtpAddress;
		}

		public string UserName
		{
			get { return mUserName; }
		}

		public string SmtpAddress
		{
			get { return mSmtpAddress; }
		}
	}
}
