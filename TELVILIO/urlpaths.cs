/*
 * Maps the build chosen by BuildID.ID to the addresses of the web services, web pages and SQL
 * database the program uses. Each method is an independent switch on that one value, so adding a
 * build means adding a case to every method where it should not fall to the default. Defaults
 * either look up a keyed string through ZalraRio.Blather.String or return a fixed string. As a
 * result, builds without a case get their value from a different source in each method.
 */
using System;
using System.Net.Mail;
using TELVILIO;

namespace TELVILIO
{
	/// <summary>
	/// Selected at run time through BuildID.ID. RELEASE_SERVER has no case in any switch below, so
	/// it always takes each method's default branch.
	/// </summary>
	public enum eBuildID
	{
		LOCALHOST,
		TEST_SERVER,
		JESSE_SERVER,
		BETA_SERVER,
		PETER_SERVER,
		RELEASE_SERVER,
		CUSTOM_SERVER
	};


	// Pull all of the hard-coded parameters out of individual classes and into this one location

	public class ServerURL
	{
		/// <summary>
		/// The default reads the key TELVILIOFanOutURL through Blather.String with no format
		/// arguments, so release values come from there rather than from this code; CUSTOM_SERVER
		/// returns the same string as TEST_SERVER.
		/// </summary>
		public static string GetFanOutURL()
		{
			switch (BuildID.ID)
            {
                 case eBuildID.LOCALHOST:
					return	"http://localhost/TELVILIOWebServices/TELVILIOFanOut.asmx"; 
                case eBuildID.TEST_SERVER:
					return "http://192.168.1.205/TELVILIOFanOut.asmx";
                 case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebServices/TELVILIOFanOut.asmx";
				case eBuildID.PETER_SERVER:
					return "http://192.168.1.35/TELVILIOWebServices/TELVILIOFanOut.asmx";
                case eBuildID.BETA_SERVER:
					return "http://203.0.113.18/TELVILIOWebServices/TELVILIOFanOut.asmx"; 
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.205/TELVILIOFanOut.asmx";
				default:
					return ZalraRio.Blather.String("TELVILIOFanOutURL", new object[0]);
			}
		}

		//connstring
		public static string SQL_ConnectionString()
		{
			switch (BuildID.ID)
			{
				case eBuildID.PETER_SERVER:
					return "Data Source=TELVILIO-DEV7\\DEV7;Initial Catalog=TELVILIO;Integrated Security=SSPI;";

				default:
					return @"workstation id=""DEVBOX-02"";packet size=4096;integrated security=SSPI;data source=""(local)"";persist security info=False;initial catalog=TELVILIO";
			}
		}

		/// <summary>
		/// Same layout as GetFanOutURL, with the default taken from the key TELVILIOKeyURL.
		/// </summary>
		public static string GetKeyServerURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.LOCALHOST:
					return "http://localhost/TELVILIOWebServices/TELVILIOKeyService.asmx";
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.205/TELVILIOKeyService.asmx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebServices/TELVILIOKeyService.asmx";
				case eBuildID.PETER_SERVER:
					return "http://192.168.1.35/TELVILIOWebServices/TELVILIOKeyService.asmx";
                case eBuildID.BETA_SERVER:
					return "http://203.0.113.18/TELVILIOWebServices/TELVILIOKeyService.asmx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.205/TELVILIOKeyService.asmx";
				default:
					return ZalraRio.Blather.String("TELVILIOKeyURL", new object[0]);
			}
		}

		/// <summary>
		/// Lists one build fewer than GetKeyServerURL, so that build reaches the default lookup of
		/// TELVILIOLicenseURL here, while it gets a fixed value there.
		/// </summary>
		public static string GetLicensingServerURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.LOCALHOST:
					return "http://localhost/TELVILIOWebServices/TELVILIOLicensingService.asmx";
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.205/TELVILIOLicensingService.asmx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebServices/TELVILIOLicensingService.asmx";
                case eBuildID.BETA_SERVER:
					return "http://203.0.113.18/TELVILIOWebServices/TELVILIOLicensingService.asmx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.205/TELVILIOLicensingService.asmx";
				default:
					return ZalraRio.Blather.String("TELVILIOLicenseURL", new object[0]);
			}
		}

		/// <summary>
		/// Follows GetLicensingServerURL case for case; its default looks up TELVILIOTimeURL.
		/// </summary>
		public static string GetTimeServerURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.LOCALHOST:
					return "http://localhost/TELVILIOWebServices/TELVILIOTimeService.asmx";
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.205/TELVILIOTimeService.asmx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebServices/TELVILIOTimeService.asmx";
                case eBuildID.BETA_SERVER:
					return "http://203.0.113.18/TELVILIOWebServices/TELVILIOTimeService.asmx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.205/TELVILIOTimeService.asmx";
				default:
					return ZalraRio.Blather.String("TELVILIOTimeURL", new object[0]);
			}
		}

		/// <summary>
		/// Unlike the other service methods, the default is a fixed string, so release builds are
		/// not configured through Blather here.
		/// </summary>
		public static string GetUpdateServerURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.LOCALHOST:
					return "http://localhost/TELVILIOWebServices/TELVILIOUpdateService.asmx";
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.205/TELVILIOUpdateService.asmx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebServices/TELVILIOUpdateService.asmx";
                case eBuildID.BETA_SERVER:
					return "http://203.0.113.18/TELVILIOWebServices/TELVILIOUpdateService.asmx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.205/TELVILIOUpdateService.asmx";
				default:
					return "https://licensing.vendor.example/TELVILIOUpdateService.asmx";
			}
		}
		

		/// <summary>
		/// CUSTOM_SERVER matches TEST_SERVER, and the default reads TELVILIOTryOrBuyURL through
		/// Blather.String.
		/// </summary>
		public static string GetTryOrBuyURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.LOCALHOST:
					return "http://localhost/TELVILIOWebPages/TryorBuy.aspx";
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.206/JumpPage.aspx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebPages_1_1/JumpPage.aspx";
                case eBuildID.BETA_SERVER:
					return "https://www.vendor.example/Licensing/Beta/Login.aspx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.206/JumpPage.aspx";
				default:
					return ZalraRio.Blather.String("TELVILIOTryOrBuyURL", new object[0]);
			}
		}

		/// <summary>
		/// The default is a fixed string rather than a Blather lookup, and CUSTOM_SERVER matches
		/// TEST_SERVER.
		/// </summary>
		public static string GetActivationPageURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.LOCALHOST:
					return "http://192.168.1.60/Other/Activate.aspx?own=yes";
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.206/Other/Activate.aspx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebPages_1_1/Other/Activate.aspx";
                case eBuildID.BETA_SERVER:
					return "http://203.0.113.18/Other/Activate.aspx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.206/Other/Activate.aspx";
				default:
					return "https://secure.vendor.example/Other/Activate.aspx";
			}
		}

		/// <summary>
		/// LOCALHOST shares the fixed default, so local builds go to the same page as release
		/// builds.
		/// </summary>
		public static string GetPasswordResetPageURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.206/PasswordReset/ResetPassword.aspx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebPages_1_1/PasswordReset/ResetPassword.aspx";
                case eBuildID.BETA_SERVER:
					return "http://192.168.1.62/PasswordReset/ResetPassword.aspx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.206/PasswordReset/ResetPassword.aspx";
                case eBuildID.LOCALHOST:
				default:
					return "https://secure.vendor.example/PasswordReset/ResetPassword.aspx";
			}
		}

		/// <summary>
		/// Same pattern as GetPasswordResetPageURL: LOCALHOST and release builds both use the fixed
		/// default.
		/// </summary>
		public static string GetPurchaseActivationPageURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.206/Activate/ActivatePurchase.aspx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebPages_1_1/Activate/ActivatePurchase.aspx";
				case eBuildID.BETA_SERVER:
					return "http://192.168.1.63/Activate/ActivatePurchase.aspx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.206/Activate/ActivatePurchase.aspx";
				case eBuildID.LOCALHOST:
				default:
					return "https://secure.vendor.example/Activate/ActivatePurchase.aspx";
			}
		}

		/// <summary>
		/// LOCALHOST and unlisted builds share the fixed default page.
		/// </summary>
		public static string GetNewUserPageURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.206/Activate/NewUser.aspx";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebPages_1_1/Activate/NewUser.aspx";
				case eBuildID.BETA_SERVER:
					return "http://192.168.1.63/Activate/NewUser.aspx";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.206/Activate/NewUser.aspx";
				case eBuildID.LOCALHOST:
				default:
					return "https://secure.vendor.example/Activate/NewUser.aspx";
			}
		}

		/// <summary>
		/// Every case carries the same query parameter, and LOCALHOST shares the fixed default.
		/// </summary>
		public static string GetTaceoURL()
		{
			switch (BuildID.ID)
			{
				case eBuildID.TEST_SERVER:
					return "http://192.168.1.206/DCenter/NewAccount.aspx?own=yes";
				case eBuildID.JESSE_SERVER:
					return "http://192.168.1.43/TELVILIOWebPages_1_1/DCenter/NewAccount.aspx?own=yes";
				case eBuildID.BETA_SERVER:
					return "http://192.168.1.63/DCenter/NewAccount.aspx?own=yes";
				case eBuildID.CUSTOM_SERVER:
					return "http://192.168.1.206/DCenter/NewAccount.aspx?own=yes";
				case eBuildID.LOCALHOST:
				default:
					return "https://secure.vendor.example/DCenter/NewAccount.aspx?own=yes";
			}
		}


	}

	
}
