/*
 * Carries a key server's answer to a requester: whether the requester is a recipient, the user's
 * email address, and an encrypted session key. It writes these three values through GetObjectData
 * and reads them back in the protected constructor, under the same keys.
 */
namespace TELVILIO
{
	using System;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Summary description for KeyServerResponse.
	/// </summary>
	[Serializable()] public class KeyServerResponse : iSerial, ISerializable
	{
		public eState					pState;						//	Is the requestor a recipient?
		public string					pUserEmailAddress;			//	Who is this?
		public EncryptedSessionKey		pEncryptedSessionKey;		//	The encrypted session key
		
		/// <summary>
		/// The state is stored as its integer value, so renumbering these members would make data
		/// that is already stored read back as a different state.
		/// </summary>
		public enum eState
		{
			INVALID = 0,
			NOT_RECIPIENT = 1,
			VALID_RECIPIENT = 2
		}
		
		public KeyServerResponse()
		{
			// A new response starts as INVALID (0) until the code filling it in sets a real state.
			pState = eState.INVALID;
		}

		#region iSerial Members

		public string pSerialName
		{
			get { return "TELVILIO.KeyServerResponse"; }
		}

		#endregion

		#region ISerializable Members

		protected KeyServerResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The stored integer is cast back without a range check, so a stored 5 would give an
			// eState value that matches none of the named members.
			pState = (eState)serializationInfo.GetInt32("State");
			pUserEmailAddress = serializationInfo.GetString("UserEmailAddress");
			pEncryptedSessionKey = (EncryptedSessionKey)serializationInfo.GetValue("SessionKey", 
				typeof(EncryptedSessionKey));
		}

		public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// Records pSerialName, not the runtime type's own name, as the type name in the
			// serialized data.
			serializationInfo.FullTypeName	=	pSerialName;
			serializationInfo.AddValue("State", (int)pState);
			serializationInfo.AddValue("UserEmailAddress", pUserEmailAddress);
			serializationInfo.AddValue("SessionKey", pEncryptedSessionKey);
		}
		#endregion
	}
}
