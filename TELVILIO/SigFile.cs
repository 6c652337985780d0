/*
 * Represents a license signature record with an email address, password hash, creation and expiry
 * times, and an ID. It can be saved to, or deleted from, a fixed file under the common application
 * data folder. Install hands the whole object to SerialMgr.SerialToFile, and the ISerializable
 * members decide which fields are stored.
 */
namespace TELVILIO
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Summary description for SigFile.
	/// </summary>
	[Serializable()]
	public class SigFile : iSerial, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The path is built once, when the class first loads: the CommonApplicationData folder,
		/// then "TELVILIOLicense", then "SigFile.sig".
		/// </summary>
		static private string	mSigFilePath = Environment.GetFolderPath(
			Environment.SpecialFolder.CommonApplicationData) + "\\TELVILIOLicense\\SigFile.sig";

		//	This can't go before mSigFilePath has been instantiated
		#region Properties
		static public string	SigFilePath { get { return mSigFilePath; } }
		#endregion

		public string		Email;
		public string		PassHash;
		/// <summary>
		/// Set to the local time when the object is built. The deserializing constructor replaces
		/// it with the stored value.
		/// </summary>
		public System.DateTime		Created = System.DateTime.Now;
		public System.DateTime		Expires;
		public int			ID;

		//	Constructor
		public SigFile()
		{	}

		public SigFile(
			string email,	string passhash, System.DateTime exp, int id)
		{
			Email			= email;
			PassHash		= passhash;
			Expires			= exp;
			ID				= id;
		}

		public bool IsExpired()
		{
			// The comparison is strict, so the record is not yet expired at exactly Expires. An
			// object made with the parameterless constructor has Expires equal to
			// DateTime.MinValue, so it always reports expired.
			return System.DateTime.Now > Expires;
		}

		//	Save to disk
		public void Install()
		{
			SerialMgr.SerialToFile(SigFilePath, this);
		}
		
		public static void Delete()
		{
			// The existence check means calling Delete when no file exists simply does nothing.
			if(File.Exists(SigFile.SigFilePath))
				File.Delete(SigFile.SigFilePath);
		}
		
		#region iSerial Members

		public string pSerialName
		{
			get { return "TELVILIO.SigFile"; }
		}

		#endregion

		#region ISerializable Members

		protected SigFile(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Email = serializationInfo.GetString("Email");
			PassHash = serializationInfo.GetString("PassHash");
			Created = serializationInfo.GetDateTime("Created");
			Expires = serializationInfo.GetDateTime("Expires");
			ID = serializationInfo.GetInt32("ID");
		}

		public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("Email", Email);
			serializationInfo.AddValue("PassHash", PassHash);
			serializationInfo.AddValue("Created", Created);
			serializationInfo.AddValue("Expires", Expires);
			serializationInfo.AddValue("ID", ID);
		}
		#endregion
	}
}
