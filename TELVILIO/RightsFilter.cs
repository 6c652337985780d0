using System;
using System.Collections;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO
{
	/// <summary>
	/// The effective rights of one element at one time marker of a rights group: a value for each
	/// field of the element's rights schema, starting from the field's default for the element's
	/// position relative to the group.
	/// </summary>
	[Serializable]
	public class RightsFilter : iRightsSchema, iSerial, ISerializable, iPostSerial
	{
		/// <summary>
		/// One field and its value. The field ID is stored as its number and remapped through the
		/// container's enum remapping context when read back.
		/// </summary>
		[Serializable]
		public class FieldValuePair : iSerial, ISerializable
		{
			public RightsFieldID	pFieldID;
			public object			pValue;

			public FieldValuePair()
			{
			}

			public FieldValuePair(RightsFieldID fieldID, object value)
			{
				pFieldID	= fieldID;
				pValue		= value;
			}

			public string pSerialName
			{
				get { return "TELVILIO.RightsFilter+FieldValuePair"; }
			}

			protected FieldValuePair(SerializationInfo serializationInfo, StreamingContext streamingContext)
			{
				int				fieldID		= serializationInfo.GetInt32("FieldID");
				EnumRemapper	remapper	= null;

				if (RMContainer.pEnumRemappingContext != null)
					remapper	= RMContainer.pEnumRemappingContext.GetRemapper(RightsFieldMgr.RightsFieldIDEnumName);

				if (remapper != null)
					fieldID		= remapper.RemapInt(fieldID);

				pFieldID	= (RightsFieldID)fieldID;
				pValue		= serializationInfo.GetValue("Value", typeof(object));
			}

			public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
			{
				serializationInfo.FullTypeName	= pSerialName;
				serializationInfo.AddValue("FieldID",	(int)pFieldID);
				serializationInfo.AddValue("Value",		pValue);
			}
		}

		protected IDictionary		mFields		= new IntKeyDictionary();	// RightsFieldID -> FieldValuePair
		protected RightsSchemaID	mRightsSchemaID;

		//	the pairs as read, until PostSerial files them by their (remapped) field IDs
		private IList				mReadFields;

		public RightsFilter()
		{
		}

		public RightsFilter(RightsSchemaID schemaID, eRightsTreeRelativePos relativePosition)
		{
			RightsSchemaMgr.pSingle.InitRightsSchema(this, schemaID, relativePosition);
		}

		public object GetFieldValue(RightsFieldID fieldID)
		{
			ErrEnum.Assert(ContainsField(fieldID));
			return ((FieldValuePair)mFields[fieldID]).pValue;
		}

		public void SetFieldValue(RightsFieldID fieldID, object obj)
		{
			ErrEnum.Assert(ContainsField(fieldID));
			ErrEnum.Assert(RightsFieldMgr.pSingle.IsTypeMatch(fieldID, obj));
			((FieldValuePair)mFields[fieldID]).pValue	= obj;
		}

		/// <summary>
		/// Brings this value within what the parent group's value permits: a value the parent's
		/// does not permit takes the parent's; a permitted one stays.
		/// </summary>
		public void ComputeFieldValue(RightsFieldID fieldID, object parentValue)
		{
			if (!RightsFieldMgr.pSingle.IsPermitted(fieldID, parentValue, GetFieldValue(fieldID)))
				SetFieldValue(fieldID, parentValue);
		}

		public bool IsPermitted(RightsFieldID fieldID, object query)
		{
			return RightsFieldMgr.pSingle.IsPermitted(fieldID, GetFieldValue(fieldID), query);
		}

		#region iRightsSchema Members

		public RightsSchemaID pRightsSchemaID
		{
			get { return mRightsSchemaID; }
			set { mRightsSchemaID = value; }
		}

		public ICollection pFieldIDs
		{
			get { return mFields.Keys; }
		}

		public ICollection pFieldValues
		{
			get { return mFields.Values; }
		}

		/// <summary>
		/// A new field takes the default for the given position; an existing one keeps its value.
		/// </summary>
		public void AffirmField(RightsFieldID fieldID, eRightsTreeRelativePos relativePosition)
		{
			if (!ContainsField(fieldID))
				mFields.Add(fieldID, new FieldValuePair(fieldID, RightsFieldMgr.pSingle.GetDefault(fieldID, relativePosition)));
		}

		public bool ContainsField(RightsFieldID fieldID)
		{
			return mFields.Contains(fieldID);
		}

		#endregion

		#region Serialization

		public string pSerialName
		{
			get { return "TELVILIO.RightsFilter"; }
		}

		protected RightsFilter(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			mRightsSchemaID	= (RightsSchemaID)serializationInfo.GetInt32("Schema");
			mReadFields		= (IList)serializationInfo.GetValue("Fields", typeof(IList));
			SerialMgr.RegisterPostSerial(this);
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName	= pSerialName;
			serializationInfo.AddValue("Schema",	(int)mRightsSchemaID);
			serializationInfo.AddValue("Fields",	new ArrayList(mFields.Values));
		}

		public void PostSerial(bool deserialize)
		{
			foreach (FieldValuePair pair in mReadFields)
				mFields[pair.pFieldID]	= pair;

			mReadFields	= null;
		}

		#endregion
	}
}
