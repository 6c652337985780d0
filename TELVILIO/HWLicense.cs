/*
 * Keeps the machine's licence on top of the hardware lock its base class carries: its state, file
 * size limit, expiry date and the account's password hash. The licence is stored as hwlicense.lif
 * under the directory LicensePath gives, and Delete removes that file. WriteHashData appends the
 * licence fields after the base's data to form the signed bytes. The key pair is serialized but
 * left out of those bytes, so RefreshKeypair can replace it without voiding the signature.
 */
namespace TELVILIO
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;

	/// <summary>
	/// The machine's licence: locked to the hardware ID and signed by the licence server. It holds
	/// the licence state, the file size limit, the expiry date and the account's password hash.
	/// </summary>
	[Serializable()] public class HWLicense : aHardwareLockedLicense
	{
		/// <summary>
		/// The state is stored and hashed as its int value, so reordering these members changes
		/// what existing licences mean and breaks their signatures.
		/// </summary>
		public enum StateID
		{
			TRIAL,
			LIMITED,
			FULL
		}

		protected StateID				mState;
		protected long					mFileSizeLimitInBytes;
		protected DateTime				mExpirationDate;
		protected string				mPasswordHash;
		protected iAsymmetricKeyPair	mKeyPair;

		static public  string	pLicensePath	{ get { return LicensePath.GetHWLicensePath(); } }
		static public  string	pFilename		{ get { return "hwlicense.lif"; } }
		static public  string	GetLicenseFileName()
		{
			return pLicensePath + Path.DirectorySeparatorChar + pFilename;
		}

		//	Removes the licence file, if there is one
		static public void Delete()
		{
			if(File.Exists(GetLicenseFileName()))
				File.Delete(GetLicenseFileName());
		}

		public StateID				pState						{ get { return mState; } }
		public long					pFileSizeLimitInBytes		{ get { return mFileSizeLimitInBytes; } }
		/// <summary>
		/// This uses integer division: 1536 bytes gives 1.
		/// </summary>
		public long					pFileSizeLimitInKilobytes	{ get { return mFileSizeLimitInBytes / 1024; } }
		public DateTime				pExpirationDate				{ get { return mExpirationDate; } }
		public string				PasswordHash				{ get { return mPasswordHash; } }
		public iAsymmetricKeyPair	pKeyPair					{ get { return mKeyPair; } }

		//	Whole days left before the licence expires; 0 once it has
		public int pDaysRemaining
		{
			get
			{
				TimeSpan left = mExpirationDate - DateTime.Now;
				// The result is truncated: 2 days 23 hours left gives 2, and a past expiry gives 0
				// rather than a negative count.
				return left > TimeSpan.Zero ? (int)left.TotalDays : 0;
			}
		}

		public HWLicense() : base()
		{
			// An empty hash makes PasswordExists false, so IsPasswordMatch rejects every password
			// until a hash is set.
			mPasswordHash = String.Empty;
		}

		//	The key pair is the machine's own and is not part of the signed data
		public void RefreshKeypair()
		{
			mKeyPair = CryptoMgr.pSingle.CreateAsymmetricKeyPair(CryptTypeID.eSpecies.RSA);
		}

		public bool PasswordExists()
		{
			return mPasswordHash != null && mPasswordHash.Length > 0;
		}

		public bool IsPasswordMatch(string password)
		{
			// The given password is hashed with HashUtil.StringToHashString and then compared with
			// the stored hash.
			return PasswordExists() && String.Compare(mPasswordHash, HashUtil.StringToHashString(password)) == 0;
		}

		#region iSerial Members
		public override string pSerialName
		{
			get { return "TELVILIO.HWLicense"; }
		}
		#endregion

		#region ISerializable Members

		protected HWLicense(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
			mState = (StateID)serializationInfo.GetInt32("State");
			mFileSizeLimitInBytes = serializationInfo.GetInt64("FileSizeLimit");
			mExpirationDate = serializationInfo.GetDateTime("Expires");
			mPasswordHash = serializationInfo.GetString("PasswordHash");
			// The key pair is read through SerialMgr.GetField with null as the fallback, unlike
			// the fields above, which are read directly.
			mKeyPair = (iAsymmetricKeyPair)SerialMgr.GetField(serializationInfo, "KeyPair", null, typeof(iAsymmetricKeyPair));
		}

		public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			base.GetObjectData(serializationInfo, streamingContext);

			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("State", (int)mState);
			serializationInfo.AddValue("FileSizeLimit", mFileSizeLimitInBytes);
			serializationInfo.AddValue("Expires", mExpirationDate);
			serializationInfo.AddValue("PasswordHash", mPasswordHash);
			serializationInfo.AddValue("KeyPair", mKeyPair);
		}
		#endregion

		public override void WriteHashData(BinaryWriter binWriter)
		{
			// The base's hardware-lock data comes first, and the order of these four writes must
			// stay fixed for signatures to verify.
			base.WriteHashData(binWriter);

			binWriter.Write((int)mState);
			binWriter.Write(mFileSizeLimitInBytes);
			binWriter.Write(mExpirationDate.Ticks);
			binWriter.Write(mPasswordHash);
		}
	}
}
