namespace TELVILIO
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;

	/// <summary>
	/// A user's e-mail address, user ID, hardware ID and public key, signed by the licence server.
	/// </summary>
	[Serializable()] public class CertifiedUser : aSelfSignable
	{
		protected int			mUserID;
		protected string		mEmailAddress;
		protected string		mHardwareID;
		protected iPublicKey	mPublicKey;

		/// <summary>
		/// Until when an address book keeps this certificate; not part of the signed data, so the
		/// holder may change it.
		/// </summary>
		public DateTime			ExpiresOn = DateTime.MaxValue;

		public int			pUserID			{ get { return mUserID; } }
		public string		pEmailAddress	{ get { return mEmailAddress; } }
		public string		pHardwareID		{ get { return mHardwareID; } }
		public iPublicKey	pPublicKey		{ get { return mPublicKey; } }

		public CertifiedUser() : base()
		{
		}

		public CertifiedUser(int userID, string emailAddress, string hwid, iPublicKey publicKey) : base()
		{
			mUserID = userID;
			mEmailAddress = emailAddress;
			mHardwareID = hwid;
			mPublicKey = publicKey;
		}

		//	Signed by the licence server
		public bool IsValid()
		{
			return Verify( ServerPublicKey.Get() );
		}

		//	Carries a signature, whoever made it
		public bool IsSigned()
		{
			return pSignature.pSignedHash != null;
		}

		#region iSerial Members
		public override string pSerialName
		{
			get { return "TELVILIO.CertifiedUser"; }
		}
		#endregion

		#region ISerializable Members

		protected CertifiedUser(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
			mUserID = serializationInfo.GetInt32("UserID");
			mEmailAddress = serializationInfo.GetString("Email");
			mHardwareID = serializationInfo.GetString("HardwareID");
			mPublicKey = (iPublicKey)serializationInfo.GetValue("PublicKey", typeof(iPublicKey));
			ExpiresOn = (DateTime)SerialMgr.GetField(serializationInfo, "ExpiresOn", DateTime.MaxValue);
		}

		public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			base.GetObjectData(serializationInfo, streamingContext);

			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("UserID", mUserID);
			serializationInfo.AddValue("Email", mEmailAddress);
			serializationInfo.AddValue("HardwareID", mHardwareID);
			serializationInfo.AddValue("PublicKey", mPublicKey);
			serializationInfo.AddValue("ExpiresOn", ExpiresOn);
		}
		#endregion

		public override void WriteHashData(BinaryWriter binWriter)
		{
			binWriter.Write(mUserID);
			binWriter.Write(mEmailAddress);
			binWriter.Write(mHardwareID);
			mPublicKey.WriteHashData(binWriter);
		}
	}
}
