/*
 * Holds the details for a child account request: the user's name, country, company, email,
 * password hash, hardware ID and computer name. It also holds a signature envelope and the public
 * key that a response should use. GetObjectData writes every field under a named key and the
 * protected constructor reads them back by the same names. The parameterless constructor leaves
 * all fields null.
 */
namespace TELVILIO.Licensing
{
	using System;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Summary description for ChildAccountRequest.
	/// SigEnvelope: An envelope containing as its payload the signature under iPublicKey ResponseKey.
	/// </summary>
	[Serializable()] public class ChildAccountRequest 
		: iSerial, System.Runtime.Serialization.ISerializable
	{

		public SecureEnvelope SigEnvelope;
		public string FirstName;
		public string LastName;
		public string Country;
		public string Company;
		public string Email;
		public string PassHash;
		public string HWID;
		public string ComputerName;
		public iPublicKey ResponseKey;

		//	Constructor, used for serialization
		//
		public ChildAccountRequest()
		{
		}
		
		//	Constructor
		//
		public ChildAccountRequest(SecureEnvelope sigenvelope, string first, string last, string country, 
			string company, string email, string passhash, string hwid, string computername, iPublicKey responsekey)
		{
			SigEnvelope = sigenvelope;
			FirstName = first;
			LastName = last;
			Country = country;
			Company = company;
			Email = email;
			PassHash = passhash;
			HWID = hwid;
			ComputerName = computername;
			ResponseKey = responsekey;
		}

		#region iSerial

		/// <summary>
		/// This name serves two purposes: it is the serial name, and it is the key under which
		/// GetObjectData stores the version number.
		/// </summary>
		private string pLocalSerialName { get { return "TELVILIO.ChildAccountRequest"; } }
		public string pSerialName { get { return pLocalSerialName; } }

		#endregion


		#region ISerializable Members
		
		protected ChildAccountRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The `as` cast turns a stored value that is not a SecureEnvelope into null instead of
			// throwing.
			SigEnvelope = serializationInfo.GetValue("SigEnvelope", typeof(SecureEnvelope)) as SecureEnvelope;
			FirstName = serializationInfo.GetString("FirstName");
			LastName = serializationInfo.GetString("LastName");
			Country = serializationInfo.GetString("Country");
			Company = serializationInfo.GetString("Company");
			Email = serializationInfo.GetString("Email");
			PassHash = serializationInfo.GetString("PassHash");
			HWID = serializationInfo.GetString("HWID");
			ComputerName = serializationInfo.GetString("ComputerName");
			// The key contains a space ("Response Key"). It must match the spelling in
			// GetObjectData exactly, or reading the value fails.
			ResponseKey = serializationInfo.GetValue("Response Key", typeof(iPublicKey)) as iPublicKey;
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Stores version 0 under the key "TELVILIO.ChildAccountRequest". The constructor above
			// reads no version.
			serializationInfo.AddValue(pLocalSerialName, 0);	//	Version Number
			serializationInfo.AddValue("SigEnvelope", SigEnvelope);
			serializationInfo.AddValue("FirstName", FirstName);
			serializationInfo.AddValue("LastName", LastName);
			serializationInfo.AddValue("Country", Country);
			serializationInfo.AddValue("Company", Company);
			serializationInfo.AddValue("Email", Email);
			serializationInfo.AddValue("PassHash", PassHash);
			serializationInfo.AddValue("HWID", HWID);
			serializationInfo.AddValue("ComputerName", ComputerName);
			serializationInfo.AddValue("Response Key", ResponseKey);
		}
		#endregion
	}

}
