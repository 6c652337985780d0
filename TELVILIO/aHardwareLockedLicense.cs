namespace TELVILIO
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Contains a field for a hardware identifier
	/// </summary>
	[Serializable()]
	abstract public class aHardwareLockedLicense : aSelfSignable
	{
		/// <summary>
		/// Both sides are trimmed before comparison with the machine fingerprint, so surrounding
		/// whitespace does not matter. The value must not be null.
		/// </summary>
		protected string mHardwareID;

		public string pHardwareID
		{
			get { return mHardwareID; }
			set { mHardwareID = value; }
		}

		public aHardwareLockedLicense()
		{
		}

		//	Check signature and hardware identifier
		public bool IsValid()
		{
			//	Compare the hardware IDs before checking teh signature
			if(String.Compare(HWFingerprint.pSingle.pStr.Trim(), mHardwareID.Trim()) != 0) 
				return false;

			//	Check the signature with the serverside, static, publickey
			return Verify( ServerPublicKey.Get() );

		}
		
		#region ISerializable Members

		protected aHardwareLockedLicense(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
			mHardwareID = serializationInfo.GetString("HardwareID");
		}

		override public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			base.GetObjectData(serializationInfo, streamingContext);

			serializationInfo.AddValue("HardwareID", mHardwareID);
		}
		#endregion

		/// <summary>
		/// Only the hardware id is hashed, and the base is not called. Subclasses that add fields
		/// must call this first and append their own, as TELVILIODevLicense does.
		/// </summary>
		public override void WriteHashData(BinaryWriter binWriter)
		{
			binWriter.Write(mHardwareID);
		}
	}
}
