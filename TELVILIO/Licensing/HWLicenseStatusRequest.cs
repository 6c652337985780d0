using System;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// This class is used to request the status of a hardware license.
	/// </summary>
	[Serializable]
	public class HWLicenseStatusRequest : iSerial
	{
		/// <summary>
		/// (Optional) Public key to use in the hardware license server response.
		/// </summary>
		public iPublicKey ResponseKey;

		/// <summary>
		/// Email address to request status for - required.
		/// </summary>
		public string Email = "";

		/// <summary>
		/// Local HardwareID.
		/// </summary>
		public string HWID = "";

		/// <summary>
		/// Local computer name.
		/// </summary>
		public string ComputerName = "";

		/// <summary>
		/// Local computer's .Net Framework installation time - immutable API check...
		/// </summary>
		public string NetInstallTime = "";

		/// <summary>
		/// Local hardware profile password.
		/// </summary>
		public string Password = "";

		/// <summary>
		/// Deserialization constructor
		/// </summary>
		public HWLicenseStatusRequest(){}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="email">Email address to request status for - required.</param>
		/// <param name="password">Local hardware profile password.</param>
		/// <param name="hwid">Local HardwareID.</param>
		/// <param name="computerName">Local computer name.</param>
		/// <param name="dotNetInstallTime">Local computer's .Net Framework
		/// installation time - immutable API check...</param>
		/// <param name="responseKey">(Optional) Public key to use in the hardware
		/// license server response.</param>
		public HWLicenseStatusRequest(string email, string password, string hwid,
			string computerName, string dotNetInstallTime, iPublicKey responseKey)
		{
			// Every field is copied as given, with no null checks; a null string field is
			// serialized as null.
			Email = email;
			HWID = hwid;
			ComputerName = computerName;
			NetInstallTime = dotNetInstallTime;
			Password = password;
			ResponseKey = responseKey;
		}


		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's Local name identifier.
		/// </summary>
		private string pLocalSerialName{get{return "TELVILIO.HWLicenseStatusRequest";}}

		/// <summary>
		/// Kept separate from the private name so subclasses see a fixed name for the marker entry
		/// written in GetObjectData.
		/// </summary>
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected HWLicenseStatusRequest(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			// Each field must be present in the stream; GetString throws SerializationException if
			// an entry is missing.
			Email = serializationInfo.GetString( "Email" ); 
			HWID = serializationInfo.GetString( "HWID" );
			ComputerName = serializationInfo.GetString( "ComputerName" );
			NetInstallTime = serializationInfo.GetString( "NetInstallTime" );
			Password = serializationInfo.GetString( "Password" );
			// ResponseKey is optional, so the "as" cast lets a null entry load as null.
			ResponseKey = serializationInfo.GetValue( "ResponseKey", typeof(iPublicKey) ) as iPublicKey;

		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, 
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			//Specify the actual (non-base) type that we are serializing.
			serializationInfo.FullTypeName = this.pSerialName;

			// Object detail.
			serializationInfo.AddValue(pLocalSerialName, 0);

			//Add the detail
			serializationInfo.AddValue("Email", Email);
			// The field names must match those read in the deserialization constructor, or reading
			// throws.
			serializationInfo.AddValue("HWID", HWID);
			serializationInfo.AddValue("ComputerName", ComputerName);
			serializationInfo.AddValue("NetInstallTime", NetInstallTime);
			serializationInfo.AddValue("Password", Password);
			// A null ResponseKey is stored as a null value, which the reader accepts.
			serializationInfo.AddValue("ResponseKey", ResponseKey);
		}

		#endregion
	}
}
