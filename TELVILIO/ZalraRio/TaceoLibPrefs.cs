/*
 * The preference module for this library, held as one lazily fetched instance registered with
 * PrefMgr under the TaceoLib module name and serialized field by field.
 */
using System;
using System.Runtime.Serialization;

namespace ZalraRio
{
	[Serializable]
	public class TaceoLibPrefs : ZalraRio.iPrefMgrModule, TELVILIO.iSerial
	{
		private static TaceoLibPrefs	mSingle			= null;
		public static string			pModuleName		{get {return "TaceoLib";}}
		/// <summary>
		/// The first read asks PrefMgr.pSingle to affirm the module by name and type and caches the
		/// result. Later reads return the cached instance until Reset.
		/// </summary>
		public static TaceoLibPrefs		pSingle
		{
			get
			{
				if (mSingle == null)
					mSingle	= (TaceoLibPrefs) PrefMgr.pSingle.AffirmModule(pModuleName, typeof(TaceoLibPrefs));

				return mSingle;
			}
		}

		public	string			pDefaultUser;
		public	CryptoPrefs		pCryptoPrefs;
		public	bool			UseExchange;
		public	string			ExchangeExtention;

		/// <summary>
		/// Defaults are no default user, a fresh CryptoPrefs, Exchange turned off and an empty
		/// extension.
		/// </summary>
		public TaceoLibPrefs()
		{
			this.pDefaultUser		= null;
			pCryptoPrefs			= new CryptoPrefs();

			UseExchange				= false;
			ExchangeExtention		= "";
		}

		/// <summary>
		/// Drops only the cached instance, so the next pSingle read asks the manager again.
		/// </summary>
		public static void Reset()
		{
			mSingle					= null;
		}

		/// <summary>
		/// Turns this module into bytes through SerialMgr.SerialToBytes.
		/// </summary>
		public byte[] SerializeModuleToBytes()
		{
			return TELVILIO.SerialMgr.SerialToBytes(this);
		}

		private string pLocalSerialName	{get {return "TELVILIO.TaceoLibPrefs";}}
		public string pSerialName		{get {return pLocalSerialName;}}

		#region Serialization

		protected TaceoLibPrefs(SerializationInfo	serializationInfo,
								StreamingContext	streamingContext)
		{
			pDefaultUser			= serializationInfo.GetString("DefaultUser");
			pCryptoPrefs			= (CryptoPrefs)	serializationInfo.GetValue("CryptoPrefs", typeof(CryptoPrefs));
			UseExchange				= serializationInfo.GetBoolean("UseExchange");
			ExchangeExtention		= serializationInfo.GetString("ExchangeExtention");
		}

		public virtual void GetObjectData(SerializationInfo		serializationInfo,
										  StreamingContext		streamingContext)
		{		
			serializationInfo.FullTypeName	= pSerialName;

			// Writes a zero under the serial-name key, then each field. The deserialization
			// constructor reads back every field but not that zero.
			serializationInfo.AddValue(pLocalSerialName,	0);
			serializationInfo.AddValue("DefaultUser",		pDefaultUser);
			serializationInfo.AddValue("CryptoPrefs",		pCryptoPrefs);
			serializationInfo.AddValue("UseExchange",		UseExchange);
			serializationInfo.AddValue("ExchangeExtention",	ExchangeExtention);
		}
		
		#endregion Serialization
	}

	
}
