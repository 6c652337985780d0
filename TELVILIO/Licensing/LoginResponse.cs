/*
 * Carries a login result and an account type, serialized through ISerializable under the keys
 * Successful and Type, which the protected constructor reads back.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELVILIO.Licensing
{
	[Serializable]
	public class LoginResponse : iSerial, ISerializable
	{
		public bool Successful;
		public AccountType Type;
		/// <summary>
		/// Leaves Successful false and Type at Standard, the enum's zero value.
		/// </summary>
		public LoginResponse() {}
		public LoginResponse(bool successful) { Successful = successful; Type = AccountType.Standard; }
		public LoginResponse(bool successful, AccountType type) { Successful = successful; Type = type; }
		private string pLocalSerialName
		{
			get { return "TELVILIO.LoginResponse"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected LoginResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Successful = serializationInfo.GetBoolean("Successful");
			Type = (AccountType) serializationInfo.GetValue("Type", typeof(AccountType));
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Stores 0 under the serial name itself, the same name-keyed version entry that
			// CertBundle writes as 1.
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Successful", Successful);
			serializationInfo.AddValue("Type", Type);
		}
	}
}
