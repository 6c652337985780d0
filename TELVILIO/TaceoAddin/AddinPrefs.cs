/*
 * Keeps the add-in's persisted settings as a singleton fetched lazily from PrefMgr and cached
 * until Reset, and writes and reads its three public fields through custom ISerializable
 * serialization under the fixed name "TELVILIO.AddinPrefs".
 */
using System;
using ZalraRio;
using TELVILIO;
using System.Runtime.Serialization;

namespace TaceoAddin
{
	#region AddinPrefs
	[Serializable()]
	public class AddinPrefs : iPrefMgrModule, iSerial, ISerializable
	{
		public static string pModuleName
		{
			get { return "Addin"; }
		}

		private static AddinPrefs mSingle;
		public static AddinPrefs pSingle
		{
			get
			{
				// The first access hands PrefMgr the module name and the AddinPrefs type; later
				// accesses return the cached instance until Reset sets it back to null.
				if (AddinPrefs.mSingle == null)
					AddinPrefs.mSingle = (AddinPrefs)PrefMgr.pSingle.AffirmModule(pModuleName, typeof(AddinPrefs));

				return mSingle;
			}
		}

		public System.DateTime LastRun;
		public bool SendSecure;
		public int SelectedTemplate;

		#region RequiredSerialization
		private string pLocalSerialName
		{
			get { return "TELVILIO.AddinPrefs"; }
		}

		public string pSerialName
		{
			get { return pLocalSerialName; }
		}

		public AddinPrefs() : base()
		{
			// Defaults for a fresh instance; the deserialization constructor overwrites all three.
			LastRun = System.DateTime.MinValue;
			SendSecure = false;
			SelectedTemplate = 1;
		}

		public static void Reset()
		{
			AddinPrefs.mSingle = null;
		}

		public byte[] SerializeModuleToBytes()
		{
			return SerialMgr.SerialToBytes(this);
		}

		protected AddinPrefs(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			LastRun = serializationInfo.GetDateTime("LastRun");
			SendSecure = serializationInfo.GetBoolean("SendSecure");
			SelectedTemplate = serializationInfo.GetInt32("SelectedTemplate");
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The key names must match those read in the deserialization constructor.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("LastRun", LastRun);
			serializationInfo.AddValue("SendSecure", SendSecure);
			serializationInfo.AddValue("SelectedTemplate", SelectedTemplate);
		}
		#endregion // RequiredSerialization
	}
	#endregion // AddinPrefs
}
