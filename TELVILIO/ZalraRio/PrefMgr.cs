using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;

namespace ZalraRio
{
	/// <summary>
	/// The preference store: one module a name ("Taceo", "TaceoLib", "TaceoCommandLib", "Addin"),
	/// each kept as the bytes the module serializes itself to, so a module that cannot be read
	/// back costs only its own settings. Saved to and loaded from a file under the user's
	/// application data.
	/// </summary>
	[Serializable]
	public class PrefMgr : TELVILIO.iSerial
	{
		/// <summary>
		/// One module: its name, its bytes as last saved or loaded, and the live object once a
		/// caller has affirmed it.
		/// </summary>
		[Serializable]
		public class ModuleEntry : TELVILIO.iSerial
		{
			public string			pName;
			public byte[]			pBytes;
			public iPrefMgrModule	pModule;	// not serialized

			public ModuleEntry()
			{
			}

			public ModuleEntry(string name, iPrefMgrModule module)
			{
				pName	= name;
				pModule	= module;
			}

			private string pLocalSerialName	{get {return "TELVILIO.PrefMgr+ModuleEntry";}}
			public string pSerialName		{get {return pLocalSerialName;}}

			protected ModuleEntry(SerializationInfo serializationInfo, StreamingContext streamingContext)
			{
				pName	= serializationInfo.GetString("Name");
				pBytes	= (byte[]) serializationInfo.GetValue("Bytes", typeof(byte[]));
			}

			public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
			{
				serializationInfo.FullTypeName	= pSerialName;
				serializationInfo.AddValue(pLocalSerialName,	0);
				serializationInfo.AddValue("Name",			pName);
				serializationInfo.AddValue("Bytes",			pBytes);
			}
		}

		private static PrefMgr	mSingle	= null;

		public static PrefMgr pSingle
		{
			get
			{
				if (mSingle == null)
					mSingle	= Load();

				return mSingle;
			}
		}

		private static string pFilePath
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
					+ Path.DirectorySeparatorChar + "TELVILIOPrefs"
					+ Path.DirectorySeparatorChar + "prefs.bin";
			}
		}

		protected IDictionary	mModules	= new Hashtable();

		public PrefMgr()
		{
		}

		/// <summary>
		/// The module stored under the name, read back from its saved bytes the first time; a new
		/// instance of the type when there is none or it cannot be read.
		/// </summary>
		public object AffirmModule(string name, Type type)
		{
			ModuleEntry	entry	= mModules[name] as ModuleEntry;

			if (entry == null)
			{
				entry	= new ModuleEntry(name, null);
				mModules[name]	= entry;
			}

			if (entry.pModule == null && entry.pBytes != null)
				entry.pModule	= TELVILIO.SerialMgr.SerialFromBytes(entry.pBytes) as iPrefMgrModule;

			if (entry.pModule == null || !type.IsInstanceOfType(entry.pModule))
				entry.pModule	= (iPrefMgrModule) Activator.CreateInstance(type);

			return entry.pModule;
		}

		public void SavePrefs()
		{
			foreach (ModuleEntry entry in mModules.Values)
			{
				if (entry.pModule != null)
					entry.pBytes	= entry.pModule.SerializeModuleToBytes();
			}

			TELVILIO.SerialMgr.SerialToFile(pFilePath, this);
		}

		/// <summary>
		/// Drops what is held and reads the file again; the modules' cached singletons must be
		/// reset afterwards to pick up the values read.
		/// </summary>
		public static void ReloadPrefs()
		{
			mSingle	= Load();
		}

		private static PrefMgr Load()
		{
			PrefMgr	prefMgr	= null;

			if (File.Exists(pFilePath))
			{
				try
				{
					prefMgr	= TELVILIO.SerialMgr.SerialFromFile(pFilePath) as PrefMgr;
				}
				catch (Exception)
				{
					DebugLog.WriteLine("The preferences could not be read; starting from the defaults.");
				}
			}

			return prefMgr != null ? prefMgr : new PrefMgr();
		}

		private string pLocalSerialName	{get {return "TELVILIO.PrefMgr";}}
		public string pSerialName		{get {return pLocalSerialName;}}

		#region Serialization

		protected PrefMgr(SerializationInfo	serializationInfo,
						  StreamingContext		streamingContext)
		{
			mModules	= (IDictionary) serializationInfo.GetValue("Modules", typeof(IDictionary));
		}

		public virtual void GetObjectData(SerializationInfo		serializationInfo,
										  StreamingContext		streamingContext)
		{
			serializationInfo.FullTypeName	= pSerialName;
			serializationInfo.AddValue(pLocalSerialName,	0);
			serializationInfo.AddValue("Modules",			mModules);
		}

		#endregion Serialization
	}
}
