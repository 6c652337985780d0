/*
 * Carries a login's email address and password, plus the public key that a reply should use. The
 * fields are written and read under fixed keys together with a version entry.
 */
namespace TELVILIO.Licensing
{
	using System;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Summary description for LoginRequest.
	/// </summary>
	[Serializable()]	
	public class LoginRequest : iSerial
		, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Email and Password start as empty strings rather than null, so a request built with the
		/// parameterless constructor serializes empty values for them. ResponseKey still starts as
		/// null.
		/// </summary>
		public string Email = "";
		public string Password = "";
		public iPublicKey ResponseKey;

		public LoginRequest()
		{
		}

		public LoginRequest(string email, string password, iPublicKey responseKey)
		{
			Email = email;
			Password = password;
            ResponseKey = responseKey;
		}

		#region iSerial Members

		private string pLocalSerialName { get { return "TELVILIO.LoginRequest"; } }
		public string pSerialName { get { return pLocalSerialName; } }

		#endregion

		#region ISerializable Members
		
		protected LoginRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Email = serializationInfo.GetString("Email");
			Password = serializationInfo.GetString("Password");
            ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Stores version 0 under the key "TELVILIO.LoginRequest". The deserializing
			// constructor does not read this entry.
			serializationInfo.AddValue(pLocalSerialName, 0);	//	Version Number
			serializationInfo.AddValue("Email", Email);
			serializationInfo.AddValue("Password", Password);
            serializationInfo.AddValue("ResponseKey", ResponseKey);
		}
		#endregion
	}
}
