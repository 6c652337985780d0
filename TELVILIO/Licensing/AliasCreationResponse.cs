using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// This class is used to return the result of an email alias creation.
	/// </summary>
	[Serializable]
	public class AliasCreationResponse : iSerial
	{
		/// <summary>
		/// Registered signal - true if registered, false otherwise.
		/// </summary>
		public bool Registered;

		/// <summary>
		/// Certified user
		/// </summary>
		public CertifiedUser User;

		/// <summary>
		/// Indicates that the HWID already exists (registered to someone else)
		/// </summary>
		public bool HWIDExists;

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		public AliasCreationResponse()
		{
			// A failed creation is the default state.
			Registered = false;
		}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="registered">True if registered, false otherwise.</param>
		/// <param name="user">Certified user.</param>
		/// <param name="hwidExists">True if the HWID is already registered.</param>
		public AliasCreationResponse(bool registered, CertifiedUser user, bool hwidExists )
		{
			// HWIDExists lets the client tell a hardware ID already registered to someone else
			// apart from other failures.
			Registered = registered;	
			User = user;
			HWIDExists = hwidExists;
		}

		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's Local name identifier.
		/// </summary>
		private string pLocalSerialName{get{return "TELVILIO.RegistrationRequest";}}

		/// <summary>
		/// This name is written as FullTypeName, so the reader must map it back to this class.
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
		protected AliasCreationResponse(SerializationInfo serializationInfo,
			StreamingContext streamingContext)
		{
			Registered = serializationInfo.GetBoolean( "Registered" ); 
			// The user may be null when registration failed.
			User = (CertifiedUser)serializationInfo.GetValue("User", typeof(CertifiedUser));
			HWIDExists = serializationInfo.GetBoolean( "HWIDExists" ); 
		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public virtual void GetObjectData(SerializationInfo serializationInfo, 
			StreamingContext streamingContext)
		{
			//Specify the actual (non-base) type that we are serializing.
			serializationInfo.FullTypeName = this.pSerialName;

			// Object detail.
			serializationInfo.AddValue(pLocalSerialName, 0);

			//Add the detail
			serializationInfo.AddValue("Registered", Registered);
			// A null User is written as a null value.
			serializationInfo.AddValue("User", User);
			serializationInfo.AddValue("HWIDExists", HWIDExists);
		}

		#endregion
	}
}
