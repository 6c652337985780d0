/*
 * Init runs its body once per process: it initializes the common library first, then passes one
 * new instance of each licensing request, response and data type to SerialMgr's binder, and
 * finally sets pIsInitialized so that later calls return at once.
 */
using TELVILIO.Licensing;

namespace TELVILIO
{
	/// <summary>
	/// Registers the licence client's serial names; the server messages are written as
	/// "TELVILIO.X" although their classes live in TELVILIO.Licensing.
	/// </summary>
	public class TELVILIOLicenseClientInit
	{
		/// <summary>
		/// Set only after every registration has run, so if one of them throws, the flag stays
		/// false and the next Init call repeats everything from the common library onward.
		/// </summary>
		static public bool pIsInitialized = false;

		static public void Init()
		{
			if ( ! pIsInitialized )
			{
				// Runs before any registration here, so the common library's own setup is already
				// done when these types are registered.
				TELVILIOCommonLibInit.Init();

				// Each instance exists only for this call; nothing in this class keeps a reference
				// to it.
				SerialMgr.pBinder.RegisterTypeRemap( new AliasCreationResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new AliasVerificationResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new ChildAccountRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new HWLicenseStatusRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new HWLicenseStatusResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new LoginRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new LoginResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new NewAccountResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new SigStatusRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new SigStatusResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new SigFileResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new NewAccountRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new AliasCreationNotification() );
				SerialMgr.pBinder.RegisterTypeRemap( new AliasStatusRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new AliasStatusResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new AliasVerificationRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new SigFileRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new ChildAccountResponse() );

				// The second group is registered the same way; its last type, CertBundle, comes
				// from the ZalraRio namespace rather than TELVILIO.Licensing.
				SerialMgr.pBinder.RegisterTypeRemap( new CertifiedUser() );
				SerialMgr.pBinder.RegisterTypeRemap( new AliasVerification() );
				SerialMgr.pBinder.RegisterTypeRemap( new UserEmailAlias() );
				SerialMgr.pBinder.RegisterTypeRemap( new HWLicense() );
				SerialMgr.pBinder.RegisterTypeRemap( new TELVILIODevLicense() );
				SerialMgr.pBinder.RegisterTypeRemap( new LicensePack() );
				SerialMgr.pBinder.RegisterTypeRemap( new LicenseActivation() );
				SerialMgr.pBinder.RegisterTypeRemap( new SigFile() );
				SerialMgr.pBinder.RegisterTypeRemap( new SessionKeyUserList() );
				SerialMgr.pBinder.RegisterTypeRemap( new UserQualifier() );
				SerialMgr.pBinder.RegisterTypeRemap( new KeyServerRequest() );
				SerialMgr.pBinder.RegisterTypeRemap( new KeyServerResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new TimeServerResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new UpdateServerResponse() );
				SerialMgr.pBinder.RegisterTypeRemap( new ZalraRio.CertBundle() );

				pIsInitialized = true;
			}
		}
	}
}
