using System;
using System.Text.RegularExpressions;

namespace ZalraRio
{
	/// <summary>
	/// Checks on mail addresses as recipients are typed or gathered from a mail.
	/// </summary>
	public class EmailUtil
	{
		/// <summary>
		/// A bare address: a local part and a domain of at least two labels, with no spaces,
		/// brackets or separators; display names ("Name &lt;a@b.c&gt;") are not addresses.
		/// </summary>
		private static readonly Regex mAddress = new Regex(
			@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?$");

		public static bool IsValidEmail(string address)
		{
			return address != null && mAddress.IsMatch(address);
		}
	}
}
