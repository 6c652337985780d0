using System;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// This class is used to return the verification of an email alias.
	/// </summary>
	[Serializable]
	public class AliasVerificationResponse : iSerial
	{
		/// <summary>
		/// The alias verification.
		/// </summary>
		public AliasVerification Verified;

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		public AliasVerificationResponse(){}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="verified">The alias verification.</param>
		public AliasVerificationResponse(AliasVerification verified)
		{
			// May be null; the reader uses an "as" cast, so a null entry loads as null.
			Verified = verified;
		}


		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's Local name identifier.
		/// </summary>
		private string pLocalSerialName{get{return "TELVILIO.AliasVerificationResponse";}}

		/// <summary>
		/// This name is written as FullTypeName, so a reader resolves the type through it.
		/// </summary>
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected AliasVerificationResponse(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			// A value of any other type also becomes null here instead of throwing.
			Verified = serializationInfo.GetValue( "Verified", typeof(AliasVerification) ) as AliasVerification;
		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, 
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			//Specify the actual (non-base) type that we are serializing.
			serializationInfo.FullTypeName = this.pSerialName;

			//Add the detail
			serializationInfo.AddValue("Verified", Verified);
		}

		#endregion
	}
}
