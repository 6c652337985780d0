// Stand-in for the Redemption library (Interop.Redemption.dll): the creatable SafeCurrentUser. Like
// Redemption, it shares the session of the Outlook running in the process, and reads its current
// user each time.
using System;

namespace Redemption
{
	public class SafeCurrentUserClass : SafeCurrentUser
	{
		public string Name
		{
			get { return Entry().Name; }
		}

		public string Address
		{
			get { return Entry().Address; }
		}

		public string Type
		{
			get { return Entry().Type; }
		}

		public object get_Fields(object PropTag)
		{
			return Entry().get_Fields(PropTag);
		}

		private AddressEntry Entry()
		{
			Microsoft.Office.Interop.Outlook.Application outlook = Microsoft.Office.Interop.Outlook.Application.sRunning;
			if (outlook == null)
			{
				throw new InvalidOperationException("Outlook is not running: there is no MAPI session.");
			}
			Microsoft.Office.Interop.Outlook.AddressEntry user = outlook.Session.CurrentUser.AddressEntry;
			return new AddressEntry(user.Name, user.Address, user.Type);
		}
	}
}
