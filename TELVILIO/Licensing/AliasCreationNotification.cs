/*
 * Carries a new alias's certified user, password, response key and an e-mail flag to the server,
 * under the SerializationInfo keys written below.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// Tells the server of a new alias; the server answers with an AliasCreationResponse.
	/// </summary>
	[Serializable]
	public class AliasCreationNotification : iSerial, ISerializable
	{
		public CertifiedUser User;
		public string Password;
		public iPublicKey ResponseKey;
		public bool SendEmail;
		public AliasCreationNotification() {}
		public AliasCreationNotification(CertifiedUser user, string password, iPublicKey responsekey, bool sendemail)
		{
			User = user; Password = password; ResponseKey = responsekey; SendEmail = sendemail;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.AliasCreationNotification"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected AliasCreationNotification(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The as casts turn a stored value of another type into null instead of throwing.
			User = serializationInfo.GetValue("User", typeof(CertifiedUser)) as CertifiedUser;
			Password = serializationInfo.GetString("Password");
			ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
			// GetBoolean, like GetString above, throws SerializationException when the entry is
			// absent.
			SendEmail = serializationInfo.GetBoolean("SendEmail");
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// This adds an entry keyed by the serial name with the value 0; the deserialization
			// constructor never reads it.
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("User", User);
			serializationInfo.AddValue("Password", Password);
			serializationInfo.AddValue("ResponseKey", ResponseKey);
			serializationInfo.AddValue("SendEmail", SendEmail);
		}
	}
}
