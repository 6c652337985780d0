using System;
using System.IO;
using System.Security.Cryptography;

namespace TELVILIO
{
	/// <summary>
	/// UserEmailAlias - this class stores information about an email user's 
	/// registered email alias.  This class will be serialized and stored to disk.
	/// 
	/// This class can be used by a client to check if an email alias has been
	/// properly registered.  The class can also be used by an email server to
	/// check and see if the incoming user is registered as a valid email user.
	/// </summary>
	[Serializable]
	public class UserEmailAlias : iSerial
	{
		#region Protected Data

		/// <summary>
		/// Dynamic asymmetric key pair.
		/// </summary>
		protected iAsymmetricKeyPair mKeyPair;

		/// <summary>
		/// License Client signed CertifiedUser object.
		/// </summary>
		protected CertifiedUser mCertifiedUser;

		/// <summary>
		/// Signed time of when the Alias was verified (the email was sent)
		/// </summary>
		protected AliasVerification mVerified;

		#endregion

		#region Static Data and Methods

		/// <summary>
		/// Get the file path to the license file
		/// </summary>
		public static string pLicensePath
		{
			// Every alias file sits in one per-user directory under the local application data
			// folder, so all aliases for a Windows user share it.
			get {return LicensePath.GetEmailAliasPath(); }
		}

		/// <summary>
		/// Get the file extension data for the license files
		/// </summary>
		public static string pAliasFileExt
		{
			get 
			{ 
				return ".ali"; 
			}
		}

		/// <summary>
		/// Get the expected file name for the user's email alias
		/// </summary>
		public string pFilename
		{
			get
			{
				// The file name is the raw e-mail address plus the extension, so two aliases that
				// differ only in case map to separate names only where the file system is case
				// sensitive.
				return this.pEmailAddress + pAliasFileExt;
			}
		}

		/// <summary>
		/// Get the file path to this license
		/// </summary>
		public string GetLicenseFileName()
		{
			// Reading pEmailAddress goes through mCertifiedUser, so this throws on an instance
			// built by the parameterless constructor.
			return pLicensePath + Path.DirectorySeparatorChar + pFilename;
		}

		/// <summary>
		/// Get the file path to a Email alias license
		/// </summary>
		/// <param name="email">email address</param>
		/// <returns></returns>
		public static string GetLicenseFileName(string email)
		{	
			// Builds the same path as the instance overload without needing a loaded alias, so a
			// caller can look up or delete a file by address alone.
			return pLicensePath + Path.DirectorySeparatorChar + email + pAliasFileExt;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Get the user ID of the certified user
		/// </summary>
		public int pUserID
		{
			// Throws NullReferenceException until a certified user has been set by a constructor
			// or by deserialization.
			get { return mCertifiedUser.pUserID; }
		}

		/// <summary>
		/// Get the email address of the certified user
		/// </summary>
		public string pEmailAddress
		{
			get { return mCertifiedUser.pEmailAddress; }
		}

		/// <summary>
		/// Get the dynamic key pair
		/// </summary>
		public iAsymmetricKeyPair pKeyPair
		{
			get { return mKeyPair; }
		}

		/// <summary>
		/// Get the certified user
		/// </summary>
		public CertifiedUser pCertifiedUser
		{
			get { return mCertifiedUser; }
		}

		/// <summary>
		/// Get the alias verification
		/// </summary>
		public AliasVerification pVerified
		{
			get { return mVerified; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Deserialization Constructor.
		/// </summary>
		public UserEmailAlias()
		{}

		/// <summary>
		/// Constructor - this constructor is called by a client to create a new email alias license.
		/// </summary>
		/// <param name="userID">user ID</param>
		/// <param name="emailAlias">email address</param>
		/// <param name="hwid">hardware ID of the machine</param>
		public UserEmailAlias(int userID, string emailAlias, string hwid)
		{
			// generate a key pair
			mKeyPair = CryptoMgr.pSingle.CreateAsymmetricKeyPair(
				CryptTypeID.eSpecies.ECDsa);

			// The certified user carries the public half of the freshly made key pair; Activate
			// and IsValid later require the server-signed copy to hold this same key.
			mCertifiedUser = new CertifiedUser(userID, emailAlias, hwid, mKeyPair.CreatePublicKey());

			// DateTime.MinValue marks the alias as not yet verified; the verification is later
			// replaced wholesale through Verify.
			mVerified = new AliasVerification(emailAlias, hwid, mKeyPair.CreatePublicKey(), DateTime.MinValue, String.Empty);
		}

		/// <summary>
		/// Constructor - this constructor is used by the license server to create
		/// certified alias for a client.
		/// </summary>
		/// <param name="userID">user ID</param>
		/// <param name="emailAlias">email address</param>
		/// <param name="hwid">licensed HWID</param>
		/// <param name="verified">Time this key was known to be wrtten via email</param>
		public UserEmailAlias(int userID, string emailAlias, string hwid, DateTime verified)
		{
			// generate a key pair
			mKeyPair = CryptoMgr.pSingle.CreateAsymmetricKeyPair(
				CryptTypeID.eSpecies.ECDsa);

			// Same key binding as the client constructor, but the caller supplies a real
			// verification time.
			mCertifiedUser = new CertifiedUser(userID, emailAlias, hwid, mKeyPair.CreatePublicKey());
	
			// setup the verification
			mVerified = new AliasVerification(emailAlias, hwid, mKeyPair.CreatePublicKey(), verified, String.Empty);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Install the license
		/// </summary>
		public void Install()
		{
			// Overwrites any existing file for this address, since the path depends only on the
			// e-mail address.
			SerialMgr.SerialToFile( GetLicenseFileName(), this );
		}

		/// <summary>
		/// This method is called when a client has the returned a
		/// signed CertifiedUser.  This allows the client to use the signed object
		/// when authorization of any kind is required.
		/// </summary>
		/// <param name="user">CertifiedUser object in charge of user verification</param>
		public void Activate(CertifiedUser user)
		{
			ZalraRio.DebugLog.BeginMethodEntry("UserEmailAlias.Activate ( CertifiedUser user )");

			// An invalid signature returns quietly without throwing, leaving the unsigned
			// certified user and the file unchanged; callers cannot tell this apart from success.
			if (!user.IsValid())
			{
				ZalraRio.DebugLog.WriteLine("Signature is not valid, return before we do anything");
				return;
			}

			ZalraRio.DebugLog.WriteLine("Cert user's signature is valid.  Make sure the keys match, then use the cert user");

			// Keys are compared by their exported XML text, so both sides must export parameters
			// in the same form for a match.
			string certUserKey = user.pPublicKey.ExportXMLParamString();
			ZalraRio.DebugLog.WriteLine("certUserKey: " + certUserKey);
			string aliasKey = mKeyPair.CreatePublicKey().ExportXMLParamString();
			ZalraRio.DebugLog.WriteLine("aliasKey: " + aliasKey);

			// check that the keys match
			if (certUserKey == aliasKey)
			{
				ZalraRio.DebugLog.WriteLine("Keys match!");
				
				// use the signed object
				mCertifiedUser = user;

				ZalraRio.DebugLog.WriteLine("Re-serial the file");
				// re-save the CertUser object
				SerialMgr.SerialToFile( GetLicenseFileName(), this );

				ZalraRio.DebugLog.EndMethodEntry();
			}
			else // not matched, something is wrong
			{
				ZalraRio.DebugLog.WriteLine("Keys do not match, throw an exception");

				ZalraRio.DebugLog.EndMethodEntry();
				// Thrown when the server signed a different public key than the one generated
				// locally, so the local key pair could not prove ownership of the returned record.
				throw new Exception("Public key in returned by server did not match public key stored locally!");
			}
		}

		/// <summary>
		/// Delete the license file and return it to it's default "unlicensed" status
		/// </summary>
		public void Delete()
		{
			try
			{
				// Any failure, including a missing file or a locked file, is swallowed, so callers
				// get no signal that the file remains.
				File.Delete(GetLicenseFileName());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Checks if this license is valid
		/// </summary>
		public bool IsValid()
		{
			// if there is no certified user or no signature, the license is not valid
			if ((this.pCertifiedUser == null) || (pCertifiedUser.pSignature == null))
				return false;

			// always re-verify user information
			if (mCertifiedUser.IsValid() != true)
				return false;

			// verify the hardware ID on this license

			// get the HWID that we should be using
			string hwid = ZalraRio.LicenseClientAPI.pSingle.pHWLicense.pHardwareID.Trim();
			// Both IDs are trimmed before comparing, so leading or trailing whitespace from either
			// source does not fail the check.
			string locHWID = mCertifiedUser.pHardwareID.Trim();

			// make sure nothing got messed up in the hardware ID method
			if (hwid != locHWID)
				return false;

			// check that the license's user key matches the dynamic key
			if (!mKeyPair.IsMatch(mCertifiedUser.pPublicKey))
				return false;

			// otherwise, the license is valid
			return true;
		}

		/// <summary>
		/// Verify the email alias.  This call will overwrite any existing Alias verification 
		/// with the information that is passed in.
		/// </summary>
		/// <param name="verified">Action taken that is enough to verify the alias</param>
		public void Verify(AliasVerification verified)
		{
			// save the verification object
			mVerified = verified;

			// save the alias file after verification
			Install();
		}

		/// <summary>
		/// Determine if the email alias is verified
		/// </summary>
		/// <returns>True if the alias is verified</returns>
		public bool IsVerified()
		{
			// check if the license is valid
			if (!IsValid())
				return false;

			// if there is no verification, return false
			if (mVerified == null)
				return false;

			// check if the verification token has been violated
			return mVerified.IsValid();
		}

		/// <summary>
		/// Unlike IsVerified, this checks only the server signature on the verification and skips
		/// the licence, hardware ID and key checks.
		/// </summary>
		public bool WasVerified()
		{
			// if there is no verification, return false
			if (mVerified == null)
				return false;

			// check if the verification token has been violated
			return mVerified.Verify(ServerPublicKey.Get());
		}
		#endregion

		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's name identifier.
		/// </summary>
		public string pSerialName { get { return "TELVILIO.UserEmailAlias"; } }

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected UserEmailAlias(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			//Get the keypair
			mKeyPair = (iAsymmetricKeyPair)serializationInfo.GetValue(
				"KeyPair", typeof(iAsymmetricKeyPair));

			// Get the actual certified user
			mCertifiedUser = (CertifiedUser)serializationInfo.GetValue(
				"CertUser", typeof(CertifiedUser));

			// Read through SerialMgr.GetField with a null default, so alias files written without
			// a "Verified" entry still load, leaving mVerified null.
			mVerified = (AliasVerification)SerialMgr.GetField( serializationInfo, 
				"Verified", null, typeof(AliasVerification) );
		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			//Specify the actual (non-base) type that we are serializing.
			serializationInfo.FullTypeName = this.pSerialName;

			// keypair
			serializationInfo.AddValue("KeyPair", mKeyPair);

			// Add the certified user
			serializationInfo.AddValue("CertUser", mCertifiedUser);

			// Add the verification
			serializationInfo.AddValue("Verified", mVerified);
		}

		#endregion

	}
}
