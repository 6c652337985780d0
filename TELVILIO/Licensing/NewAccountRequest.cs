/*
 * Packs the details of a new account and a public key into one serializable request. The
 * eight-argument constructor fills every field. GetObjectData writes each field under its own key,
 * and the protected constructor reads the same keys back. The stream names the type by
 * "TELVILIO.NewAccountRequest" rather than its CLR name.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// Asks the server to open a new account.
	/// </summary>
	[Serializable]
	public class NewAccountRequest : iSerial, ISerializable
	{
		public string FirstName;
		public string LastName;
		public string Email;
		public string Password;
		public string Company;
		public string Phone;
		public bool Newsletter;
		public iPublicKey ResponseKey;
		public NewAccountRequest() {}
		/// <summary>
		/// Parameters map in order to FirstName, LastName, Email, Password, Company, Phone,
		/// Newsletter and ResponseKey; swapping two string arguments still compiles.
		/// </summary>
		public NewAccountRequest(string fName, string lName, string email, string password, string company, string phone, bool newsletter, iPublicKey responsekey)
		{
			FirstName = fName; LastName = lName; Email = email; Password = password; Company = company; Phone = phone; Newsletter = newsletter; ResponseKey = responsekey;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.NewAccountRequest"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		/// <summary>
		/// Each key must match one written in GetObjectData; a key missing from the stream makes
		/// the Get call throw SerializationException.
		/// </summary>
		protected NewAccountRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			FirstName = serializationInfo.GetString("FirstName");
			LastName = serializationInfo.GetString("LastName");
			Email = serializationInfo.GetString("Email");
			Password = serializationInfo.GetString("Password");
			Company = serializationInfo.GetString("Company");
			Phone = serializationInfo.GetString("Phone");
			// GetBoolean converts the stored value to bool, so this entry must hold a value that
			// converts.
			Newsletter = serializationInfo.GetBoolean("Newsletter");
			ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
		}
		/// <summary>
		/// The key names here and in the protected constructor form the wire format, so they must
		/// change together.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("FirstName", FirstName);
			serializationInfo.AddValue("LastName", LastName);
			serializationInfo.AddValue("Email", Email);
			serializationInfo.AddValue("Password", Password);
			serializationInfo.AddValue("Company", Company);
			serializationInfo.AddValue("Phone", Phone);
			serializationInfo.AddValue("Newsletter", Newsletter);
			serializationInfo.AddValue("ResponseKey", ResponseKey);
		}
	}
}
