/*
 * Asks the server about the alias of one e-mail address on one hardware ID, together with a
 * response key; the three fields travel under the keys written below.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// Asks the server for the status of the alias of an e-mail address on a machine.
	/// </summary>
	[Serializable]
	public class AliasStatusRequest : iSerial, ISerializable
	{
		public string Email;
		public string HWID;
		public iPublicKey ResponseKey;
		public AliasStatusRequest() {}
		public AliasStatusRequest(string email, string hwid, iPublicKey responsekey)
		{
			Email = email; HWID = hwid; ResponseKey = responsekey;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.AliasStatusRequest"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected AliasStatusRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Email = serializationInfo.GetString("Email");
			HWID = serializationInfo.GetString("HWID");
			// A stored value that is not an iPublicKey becomes null rather than an exception.
			ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// This adds an entry keyed by the serial name with the value 0; the deserialization
			// constructor does not read it.
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Email", Email);
			serializationInfo.AddValue("HWID", HWID);
			serializationInfo.AddValue("ResponseKey", ResponseKey);
		}
	}
}
