using System;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for LicensePack.
	/// </summary>
	[Serializable]
	public class LicensePack : iSerial
	{
		// license detail
		public HWLicense mCurrentLicense;
		/// <summary>
		/// Either field may be null; both are written and read as they stand.
		/// </summary>
		public UserEmailAlias mEmailAlias;
	
		/// <summary>
		/// Parameterless constructor for deserialization; both licences start as null.
		/// </summary>
		public LicensePack()
		{}

		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's name identifier.
		/// </summary>
		public string pSerialName { get { return "TELVILIO.LicensePack"; } }

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected LicensePack(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{

			//Get the HWLicense
			mCurrentLicense = (HWLicense)serializationInfo.GetValue(
				"HWLicense", typeof( HWLicense ) );

			// Get the email alias
			mEmailAlias = (UserEmailAlias)serializationInfo.GetValue(
				"EmailAlias", typeof( UserEmailAlias ) );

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

			// Hardware license
			serializationInfo.AddValue("HWLicense", mCurrentLicense);

			// Email alias
			serializationInfo.AddValue("EmailAlias", mEmailAlias);

		}

		#endregion
	}
}
