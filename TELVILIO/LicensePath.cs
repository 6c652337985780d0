using System;
using System.IO;


namespace TELVILIO
{
	/// <summary>
	/// Summary description for LicensePath.
	/// </summary>
	public class LicensePath
	{
		/// <summary>
		/// Per-user location: alias licences are kept separately for each Windows account.
		/// </summary>
		public static string GetEmailAliasPath()
		{
			return Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) 
				+ Path.DirectorySeparatorChar + "TELVILIOEmailLicenses";
		}

		/// <summary>
		/// Get the certified address book path
		/// </summary>
		public static string GetCertifiedAddressBookPath()
		{
			// Also per user, next to the alias licences.
			return Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) 
				+ Path.DirectorySeparatorChar + "TELVILIOAddressBook";
		}
		/// <summary>
		/// Get the hardware license path
		/// </summary>
		public static string GetHWLicensePath()
		{
			// Machine-wide location, so the hardware licence is shared by all users on the
			// computer.
			return Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) 
				+ Path.DirectorySeparatorChar + "TELVILIOLicense";
		}
	}
}
