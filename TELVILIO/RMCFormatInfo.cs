using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO {

/// <summary>
/// Describes the versions of the host tool and RMS directory as currently written to disk 
/// </summary>
public class RMCFormatInfo
{
	#region Format Info V1	

	/// <summary>
	/// Format Info Section version
	/// </summary>
	private const int mCurrentFormatInfoVersion = 1;
	private int mFormatInfoVersion; 

	[Serializable()]
	public class SerialInfo : iSerial
	{
		// These are the actual versions as used when the container was written to disk
		public Version pCreatorVersion;			// the version that wrote this container

		// This is the current version as used at present
		public Version pCurrentVersion = Assembly.GetExecutingAssembly().GetName().Version;

		/// <summary>
		/// Containers whose reader version is at or below this are offered an upgrade.
		/// </summary>
		public Version pMinUpgradeVersion;		// the version where containers were written that we'd like to upgrade

		public SerialInfo()
		{
			// A new instance describes the running assembly; the version limits are read from the
			// string table.
			pCreatorVersion = pCurrentVersion;

			// For the lib
			string libversion = ZalraRio.Blather.String("MinTaceoLibVersion");
			pMinLibVersion = new Version(libversion);

			string upgradeversion = Blather.String("MinUpgradeVersion");
			pMinUpgradeVersion = new Version(upgradeversion);
		}
		public Version pMinLibVersion;		// the oldest version of the lib we can support
		/// <summary>
		/// Throws when the writer is older than the minimum readable version, or when this assembly
		/// is older than the library minimum stored in the container.
		/// </summary>
		public void AssertSupported()
		{
			if (pCreatorVersion < new Version(ZalraRio.Blather.String("MinECCVersion")))
			{
		        throw new ZalraRio.TaceoException.ThisECCIsTooOld();
			}
			if (pCurrentVersion < pMinLibVersion)
			{
				throw new ZalraRio.TaceoException.ThisECCIsTooNew();
			}
		} // AssertSupported

		public bool SuggestUpgrade()
		{
			return pCurrentVersion <= pMinUpgradeVersion;
		} // SuggestUpgrade

		#region iSerial
		public string pSerialName { get { return "TELVILIO.RMCFormatInfo+SerialInfo"; } }
		protected SerialInfo(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			pCreatorVersion = (Version)serializationInfo.GetValue("CreatorVersion", typeof(Version));
			pMinLibVersion = (Version)serializationInfo.GetValue("MinLibVersion", typeof(Version));
			pMinUpgradeVersion = (Version)serializationInfo.GetValue("UpgradeVersion", typeof(Version));
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Always writes the running version as the creator, so saving again stamps the
			// container with the current version.
			serializationInfo.AddValue("CreatorVersion", pCurrentVersion);
			serializationInfo.AddValue("MinLibVersion", pMinLibVersion);
			serializationInfo.AddValue("UpgradeVersion", pMinUpgradeVersion);
		}
		#endregion
	}
	public SerialInfo pSerialFormatInfo;

	#endregion // Format Info V1	

	#region Writing format info Format Version 1

	public void ReadFromStream(Stream inStream)
	{
		BinaryReader binReader = new BinaryReader(inStream);
		mFormatInfoVersion = binReader.ReadInt32();
		
		// Any other version leaves pSerialFormatInfo null; AssertSupported then passes and
		// SuggestUpgrade decides by the version number alone.
		if (mFormatInfoVersion == 1)		// recognized formatInfo version
		{
			pSerialFormatInfo = SerialMgr.SerialFromStream(inStream) as RMCFormatInfo.SerialInfo;
			if (pSerialFormatInfo == null)
			{
		        throw new ZalraRio.TaceoException.ThisECCIsInvalid();
			}			
		}
   	} // ReadFromStream

	public void WriteToStream(Stream outStream)
	{
		// Write the format info version
		BinaryWriter binWriter = new BinaryWriter(outStream);
		binWriter.Write(mCurrentFormatInfoVersion);			

		// Write the format info version header
		SerialMgr.SerialToStream(new SerialInfo(), outStream);
	} // WriteToStream

	public RMCFormatInfo()
	{

	}
	#endregion // Writing format info Format Version 1	

	public void AssertSupported()
	{
		if (pSerialFormatInfo != null)
			pSerialFormatInfo.AssertSupported();
	} // AssertSupported

	/// <summary>
	/// Below 1 nothing is suggested, above 1 an upgrade is always suggested, and at 1 the stored
	/// versions decide.
	/// </summary>
	public bool SuggestUpgrade()
	{
		if (mFormatInfoVersion < 1)
		{
			return false;
		}

		if (mFormatInfoVersion > 1)
		{
			return true;
		}

		return pSerialFormatInfo.SuggestUpgrade();
	} // SuggestUpgrade

} // RMCFormatInfo

} // end namespace
