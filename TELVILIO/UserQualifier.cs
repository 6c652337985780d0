using System;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for UserQualifier.
	/// </summary>
	[Serializable]
	public class UserQualifier : iSerial
	{
		#region Data

		/// <summary>
		/// The user email address for which this qualifier applies
		/// </summary>
		protected string mEmailAddress;

		#endregion

		#region Properties

		/// <summary>
		/// Get the email address
		/// </summary>
		public string pEmailAddress
		{
			// Null for an instance made by the parameterless constructor.
			get { return mEmailAddress; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// deserialization
		/// </summary>
		public UserQualifier()
		{
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="emailAddr"></param>
		public UserQualifier( string emailAddr )
		{
			// Stored as given; matching ignores case, so the case is kept only for display.
			mEmailAddress = emailAddr;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Qualify a user
		/// </summary>
		/// <param name="certifiedUser"></param>
		/// <returns>True if the qualifier can be applied to the certified user, false
		/// otherwise</returns>
		public bool Qualify( CertifiedUser certifiedUser )
		{
			// Both sides are lowercased with the current culture, so matching ignores case; a null
			// address on either side throws NullReferenceException.
			return string.Compare( certifiedUser.pEmailAddress.ToLower(), mEmailAddress.ToLower() ) == 0;
		}
		#endregion
	
		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's name identifier.
		/// </summary>
		public string pSerialName { get { return "TELVILIO.UserQualifier"; } }

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected UserQualifier(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{

			//Get the email address out.
			mEmailAddress = serializationInfo.GetString("EmailAddr"); 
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

			//Add the email address info.
			serializationInfo.AddValue("EmailAddr", mEmailAddress);
		}

		#endregion
	}
}
