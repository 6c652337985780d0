// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the MAPI
// session of the running Outlook: its profile's user and account.
namespace Microsoft.Office.Interop.Outlook
{
	public class NameSpace
	{
		private Account mDefaultAccount;
		private Recipient mCurrentUser;

		internal NameSpace(Account account)
		{
			mDefaultAccount = account;
			mCurrentUser = new Recipient(account.UserName + " <" + account.SmtpAddress + ">");
			mCurrentUser.Resolve();
		}

		/// <summary>
		/// The profile's user, resolved to the account's address.
		/// </summary>
		public Recipient CurrentUser
		{
			get { return mCurrentUser; }
		}

		/// <summary>
		/// The account new mail is sent with.
		/// </summary>
		internal Account DefaultAccount
		{
			get { return mDefaultAccount; }
		}
	}
}
