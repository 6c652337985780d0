using System.Security.Principal;

namespace TELVILIO.Security
{
	/// <summary>
	/// The user this process runs as.
	/// </summary>
	public class User
	{
		/// <summary>
		/// True when the user is in the machine's administrators group (the root group under Mono).
		/// </summary>
		public static bool HasAdministratorAccess()
		{
			WindowsPrincipal principal = new WindowsPrincipal( WindowsIdentity.GetCurrent() );
			return principal.IsInRole( WindowsBuiltInRole.Administrator );
		}
	}
}
