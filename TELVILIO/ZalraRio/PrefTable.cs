/*
 * A string-keyed preference store backed by a Hashtable and serialized as the whole dictionary.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace ZalraRio
{
	[Serializable]
	public class PrefTable : TELVILIO.iSerial
	{
		//	these are re-created at deserialization
		protected System.Collections.IDictionary	mDictionary	= new Hashtable();

		public PrefTable()
		{
		}

		/// <summary>
		/// The indexer stores values as given, while SetPref turns enums into int. A missing key
		/// reads as null.
		/// </summary>
		public object this[string pref]
		{
			get
			{
				return mDictionary[pref];
			}
			set
			{
				mDictionary[pref]	= value;
			}
		}

		public bool GetBoolPref(string pref)
		{
			return (bool) GetPref(pref, false);
		}

		public object GetPref(string pref)
		{
			return mDictionary[pref];
		}

		/// <summary>
		/// Returns the stored value only when its type matches the default, which must not be null.
		/// A missing key or any other type mismatch gives the default.
		/// </summary>
		public object GetPref(string pref, object defaultVal)
		{
			TELVILIO.ErrEnum.Assert(defaultVal != null);

			object	boxedVal	= mDictionary[pref];

			if (boxedVal == null)
				return defaultVal;

			if (boxedVal.GetType() != defaultVal.GetType())
			{
				//	special case: we allow backward/upward compatibility with
				//	small amounts of inconsistency in the way prefs store
				//	their data, specifically int vs. enum

				if (boxedVal is int && defaultVal is Enum)
					return boxedVal;

				return defaultVal;
			}

			return boxedVal;
		}

		public string GetStringPref(string pref)
		{
			return (string) GetPref(pref, string.Empty);
		}

		/// <summary>
		/// Because enums are stored as int, storing an enum and then calling GetPref with an enum
		/// default yields the boxed int, not an enum value.
		/// </summary>
		public void SetPref(string pref, object val)
		{
			if (val is System.Enum)
				mDictionary[pref]	= (int) val;
			else
				mDictionary[pref]	= val;
		}

		private string pLocalSerialName	{get {return "TELVILIO.PrefTable";}}
		public string pSerialName		{get {return pLocalSerialName;}}

		#region Serialization

		protected PrefTable(SerializationInfo	serializationInfo,
							  StreamingContext		streamingContext)
		{
			mDictionary				= (System.Collections.IDictionary) serializationInfo.GetValue("Dictionary",	typeof(System.Collections.IDictionary));
		}

		public virtual void GetObjectData(SerializationInfo		serializationInfo,
										  StreamingContext		streamingContext)
		{
			serializationInfo.FullTypeName	= pSerialName;

			// Writes a zero under the serial-name key alongside the dictionary. The
			// deserialization constructor reads back only the dictionary.
			serializationInfo.AddValue(pLocalSerialName,	0);
			serializationInfo.AddValue("Dictionary",			mDictionary);
		}
		
		#endregion Serialization
	}
}
