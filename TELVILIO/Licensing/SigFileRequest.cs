/*
 * Carries an email, a pass hash and a public key as one serializable request. GetObjectData writes
 * them under fixed keys and the protected constructor reads them back under the same keys.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// Asks the server for the SIG file of an account.
	/// </summary>
	[Serializable]
	public class SigFileRequest : iSerial, ISerializable
	{
		public string Email;
		/// <summary>
		/// Stored and sent as given; this class neither computes nor checks it.
		/// </summary>
		public string PassHash;
		public iPublicKey ResponseKey;
		public SigFileRequest() {}
		public SigFileRequest(string email, string passhash, iPublicKey responsekey)
		{
			Email = email; PassHash = passhash; ResponseKey = responsekey;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.SigFileRequest"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected SigFileRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Email = serializationInfo.GetString("Email");
			PassHash = serializationInfo.GetString("PassHash");
			// The as-cast turns a stored object that is not an iPublicKey into null.
			ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// Records the serial name as the type name in place of the CLR name.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Email", Email);
			serializationInfo.AddValue("PassHash", PassHash);
			serializationInfo.AddValue("ResponseKey", ResponseKey);
		}
	}
}
