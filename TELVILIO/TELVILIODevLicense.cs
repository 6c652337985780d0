/*
 * A developer license that adds a developer name to a hardware-locked license. Its file lives in
 * the hardware license folder. Serialization and hash data both call the base first and then
 * append the name, so the name follows the hardware ID.
 */
namespace TELVILIO
{
	using System;
	using System.Text;
	using System.IO;
	using System.Security.Cryptography;
	using System.Runtime.Serialization;

	using TELVILIO;
	using TELVILIO.Licensing;
	
	/// <summary>
	/// This does not use a hardwareID field, but it interfaces with the 
	/// dev computer's hardware id in much the same way
	/// </summary>
	[Serializable()] public class TELVILIODevLicense : aHardwareLockedLicense
	{
		public string	pDeveloperName;

		static public  string	pLicensePath	{ get { return LicensePath.GetHWLicensePath(); } }
		static public  string	pFilename		{ get { return "devlicense.lif"; } }
		static public  string	GetLicenseFileName()
		{
			// Joins the folder and file name with the platform separator. For example, a folder of
			// C:\L gives C:\L\devlicense.lif.
			return pLicensePath + Path.DirectorySeparatorChar + pFilename;
		}

		public TELVILIODevLicense() : base()
		{
			// An empty string, rather than null, keeps BinaryWriter.Write in WriteHashData from
			// throwing an ArgumentNullException.
			pDeveloperName = String.Empty;
		}

		#region iSerial Members
		public override string pSerialName
		{
			get { return "TELVILIO.TELVILIODevLicense"; }
		}

		#endregion

		#region ISerializable Members

		protected TELVILIODevLicense(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
		{
			pDeveloperName = serializationInfo.GetString("Name");
		}

		public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The base stores HardwareID first. The name is then added under the key "Name", which
			// the deserializing constructor reads back.
			base.GetObjectData(serializationInfo, streamingContext);
			
			serializationInfo.AddValue("Name", pDeveloperName);
		}
		#endregion

		public override void WriteHashData(BinaryWriter binWriter)
		{
            // The base writes the hardware ID and then the name is written after it. Swapping this
            // order would change the byte sequence produced for the same license.
            base.WriteHashData(binWriter);

			binWriter.Write(pDeveloperName);
		}
	}
}
