/*
 * Carries the server's answer to an alias status request as one CertifiedUser, which GetObjectData
 * writes and the protected constructor reads back under the same "CertUser" key.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// The server's answer to an AliasStatusRequest.
	/// </summary>
	[Serializable]
	public class AliasStatusResponse : iSerial, ISerializable
	{
		public CertifiedUser CertUser;
		public AliasStatusResponse() {}
		private string pLocalSerialName
		{
			get { return "TELVILIO.AliasStatusResponse"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected AliasStatusResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// GetValue throws if the key is missing, while the as-cast turns a value of another
			// type into null.
			CertUser = serializationInfo.GetValue("CertUser", typeof(CertifiedUser)) as CertifiedUser;
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The stream records the type as "TELVILIO.AliasStatusResponse" rather than its CLR
			// name.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("CertUser", CertUser);
		}
	}
}
