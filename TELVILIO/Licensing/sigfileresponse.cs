/*
 * Returns a secure envelope together with an error message string, serialized by key through
 * ISerializable; the protected constructor reads the same keys.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELVILIO.Licensing
{
	[Serializable]
	public class SigFileResponse : iSerial, ISerializable
	{
		public SecureEnvelope SigEnvelope;
		public string ErrorMessage;
		public SigFileResponse() {}
		public SigFileResponse(SecureEnvelope sigenvelope, string errormessage)
		{
			SigEnvelope = sigenvelope; ErrorMessage = errormessage;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.SigFileResponse"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected SigFileResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// A stored value that is not a SecureEnvelope is read as null rather than raising an
			// error.
			SigEnvelope = serializationInfo.GetValue("SigEnvelope", typeof(SecureEnvelope)) as SecureEnvelope;
			ErrorMessage = serializationInfo.GetString("ErrorMessage");
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			// Key names here must match the ones the protected constructor reads.
			serializationInfo.AddValue("SigEnvelope", SigEnvelope);
			serializationInfo.AddValue("ErrorMessage", ErrorMessage);
		}
	}
}
