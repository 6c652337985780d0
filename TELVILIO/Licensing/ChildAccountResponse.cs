/*
 * A serializable answer with no fields: only the serial name and a marker entry are written, and
 * nothing is read back.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// The server's answer to a ChildAccountRequest.
	/// </summary>
	[Serializable]
	public class ChildAccountResponse : iSerial, ISerializable
	{
		public ChildAccountResponse() {}
		private string pLocalSerialName
		{
			get { return "TELVILIO.ChildAccountResponse"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		/// <summary>
		/// Reads no entries, so anything written into the stream for this object is ignored.
		/// </summary>
		protected ChildAccountResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
		}
	}
}
