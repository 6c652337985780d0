/*
 * Holds the licence server's signed record that an e-mail alias, with its hardware ID, public key
 * and password hash, was confirmed at a given time. IsValid accepts the record only when the
 * signature checks against the server's public key and the confirmation is under twelve hours old.
 * The same five fields travel through SerializationInfo and, in a fixed order, through
 * WriteHashData, which yields the bytes the signature covers.
 */
namespace TELVILIO
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;

	/// <summary>
	/// When an e-mail alias was last verified, signed by the licence server.
	/// </summary>
	[Serializable()] public class AliasVerification : aSelfSignable
	{
		//	How long a verification counts as fresh
		private static readonly TimeSpan mValidFor = TimeSpan.FromHours(12);

		protected string		mEmailAddress;
		protected string		mHardwareID;
		protected iPublicKey	mPublicKey;
		protected DateTime		mLastVerified;
		protected string		mPasswordHash;

		public string		pHardwareID		{ get { return mHardwareID; } }
		public DateTime		pLastVerified	{ get { return mLastVerified; } }

		public AliasVerification() : base()
		{
		}

		public AliasVerification(string emailAddress, string hwid, iPublicKey publicKey, DateTime lastVerified, string passwordHash) : base()
		{
			mEmailAddress = emailAddress;
			mHardwareID = hwid;
			mPublicKey = publicKey;
			mLastVerified = lastVerified;
			mPasswordHash = passwordHash;
		}

		//	Signed by the licence server and verified within mValidFor
		public bool IsValid()
		{
			if (!Verify( ServerPublicKey.Get() ))
				return false;

			// The comparison is strict: a record confirmed 11h59m ago is fresh, but one confirmed
			// exactly 12h ago is not.
			return DateTime.Now - mLastVerified < mValidFor;
		}

		public bool IsSigned()
		{
			// This only checks that a signature is present; IsValid is what checks who made it.
			return pSignature.pSignedHash != null;
		}

		#region iSerial Members
		public override string pSerialName
		{
			get { return "TELVILIO.AliasVerification"; }
		}
		#endregion

		#region ISerializable Members

		protected AliasVerification(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
			mEmailAddress = serializationInfo.GetString("Email");
			mHardwareID = serializationInfo.GetString("HardwareID");
			mPublicKey = (iPublicKey)serializationInfo.GetValue("PublicKey", typeof(iPublicKey));
			mLastVerified = serializationInfo.GetDateTime("LastVerified");
			mPasswordHash = serializationInfo.GetString("PasswordHash");
		}

		public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			base.GetObjectData(serializationInfo, streamingContext);

			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("Email", mEmailAddress);
			serializationInfo.AddValue("HardwareID", mHardwareID);
			serializationInfo.AddValue("PublicKey", mPublicKey);
			serializationInfo.AddValue("LastVerified", mLastVerified);
			serializationInfo.AddValue("PasswordHash", mPasswordHash);
		}
		#endregion

		/// <summary>
		/// Changing the order or the set of fields written here changes the signed bytes, so
		/// records signed earlier would no longer verify.
		/// </summary>
		public override void WriteHashData(BinaryWriter binWriter)
		{
			binWriter.Write(mEmailAddress);
			binWriter.Write(mHardwareID);
			// mPublicKey must be set here; the parameterless constructor leaves it null.
			mPublicKey.WriteHashData(binWriter);
			binWriter.Write(mLastVerified.Ticks);
			binWriter.Write(mPasswordHash);
		}
	}
}
