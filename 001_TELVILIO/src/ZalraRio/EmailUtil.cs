using System.Text.RegularExpressions;

namespace ZalraRio
{
	/// <summary>
	/// Tells a plain e-mail address (name@domain.tld) from other text, for the recipient lists.
	/// </summary>
	public class EmailUtil
	{
		private static readonly Regex smAddress = new Regex(@"^[^@\s<>(),;:""]+@[^@\s<>(),;:""]+\.[^@\s<>(),;:"".]+$");

		public static bool IsValidEmail(string address)
		{
			return address != null && smAddress.IsMatch(address.Trim());
		}
	}
}
