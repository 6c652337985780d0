namespace TELVILIO
{
	using System;
	using System.Collections;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Asks the key server for a container's session key: the container's recipient list, sealed
	/// to the server and signed by its author, and the certified users of the asking machine.
	/// </summary>
	[Serializable()] public class KeyServerRequest : iSerial, ISerializable
	{
		public CertifiedUser			pListAuthor;					//	Who wrote the recipient list
		public SecureEnvelope			pSessionKeyUserListEnvelope;	//	The sealed SessionKeyUserList
		public IList					pCertifiedUserList;				//	Who is asking
		
		public KeyServerRequest()
		{
		}

		#region iSerial Members

		public string pSerialName
		{
			get { return "TELVILIO.KeyServerRequest"; }
		}

		#endregion

		#region ISerializable Members

		protected KeyServerRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			pListAuthor = (CertifiedUser)serializationInfo.GetValue("ListAuthor", typeof(CertifiedUser));
			pSessionKeyUserListEnvelope = (SecureEnvelope)serializationInfo.GetValue("UserListEnvelope", typeof(SecureEnvelope));
			pCertifiedUserList = (IList)serializationInfo.GetValue("CertifiedUsers", typeof(IList));
		}

		public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName	=	pSerialName;
			serializationInfo.AddValue("ListAuthor", pListAuthor);
			serializationInfo.AddValue("UserListEnvelope", pSessionKeyUserListEnvelope);
			serializationInfo.AddValue("CertifiedUsers", pCertifiedUserList);
		}
		#endregion
	}
}
