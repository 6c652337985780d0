/*
 * Pairs a secure envelope with a public key for a signature status request, and serializes both by
 * key through ISerializable.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELVILIO.Licensing
{
	[Serializable]
	public class SigStatusRequest : iSerial, ISerializable
	{
		public SecureEnvelope SigEnvelope;
		public iPublicKey ResponseKey;
		public SigStatusRequest() {}
		public SigStatusRequest(SecureEnvelope sigenvelope, iPublicKey responsekey)
		{
			SigEnvelope = sigenvelope; ResponseKey = responsekey;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.SigStatusRequest"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected SigStatusRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The as casts turn a stored value of another type into null instead of throwing, so a
			// reader must check both fields for null.
			SigEnvelope = serializationInfo.GetValue("SigEnvelope", typeof(SecureEnvelope)) as SecureEnvelope;
			ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// Names the stream entry by pSerialName rather than the CLR type, so readers resolve
			// it by that string.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("SigEnvelope", SigEnvelope);
			serializationInfo.AddValue("ResponseKey", ResponseKey);
		}
	}
}
