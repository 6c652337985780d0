using System;
using System.Collections;
using ZalraRio;

namespace TELVILIO
{
	/// <summary>
	/// Handles the information about the various fields within a RightsFilter.  Each
	/// RightsFilter (see TELVILIORightsFilter.cs) comprises a number of named fields.  For
	/// example, the VIEWABLE field determines whether a particular RMCElement is fit
	/// to be viewable.  The RightsFieldMgr.BoolFieldType type describes how
	/// to test during playback, the default fields during RMC creation, as well
	/// as means to determine whether a policy mutation is in fact a relaxation
	/// of rights.
	/// </summary>
	public class RightsFieldMgr
	{
		public static RightsFieldMgr pSingle
		{
			get
			{
				return mSingle;
			}
		}	
		public static string RightsFieldIDEnumName = "TELVILIO.RightsFieldID";

		private static RightsFieldMgr mSingle = new RightsFieldMgr();

		private Hashtable mFieldTypeInfoMap = new Hashtable(27);

		/// <summary>
		/// Initializes built-in field ID and field types.
		/// </summary>
		public RightsFieldMgr()
		{
			mFieldTypeInfoMap.Add(RightsFieldID.ADD_FILES,
				new BoolFieldType("ADD_FILES", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.ADD_KEYFRAMES,
				new BoolFieldType("ADD_KEYFRAMES", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.ADD_RECIPIENTS,
				new BoolFieldType("ADD_RECIPIENTS", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.ADD_RIGHTS_GROUPS,
				new BoolFieldType("ADD_RIGHTS_GROUPS", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.ADD_SIGLINES,
				new BoolFieldType("ADD_SIGLINES", true, true, true, true));
			mFieldTypeInfoMap.Add(RightsFieldID.CERTIFICATE_AUTH_LEVEL,
				new IntFieldType("CERTIFICATE_AUTH_LEVEL", 0, 0, 0, 0));
			mFieldTypeInfoMap.Add(RightsFieldID.DELETE,
				new BoolFieldType("DELETE", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.DELETE_KEYFRAMES,
				new BoolFieldType("DELETE_KEYFRAMES", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.DELETE_RECIPIENTS,
				new BoolFieldType("DELETE_RECIPIENTS", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.DISABLE_RIGHTS,
				new BoolFieldType("DISABLE_RIGHTS", true, true, true, false));
			mFieldTypeInfoMap.Add(RightsFieldID.EDIT,
				new BoolFieldType("EDIT", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.EDIT_RIGHTS_GROUP,
				new BoolFieldType("EDIT_RIGHTS_GROUP", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.ENABLE_RIGHTS,
				new BoolFieldType("ENABLE_RIGHTS", true, false, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.EXPORT,
				new BoolFieldType("EXPORT", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.LOCAL_TIME,
				new BoolFieldType("LOCAL_TIME", false, false, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.MOVE,
				new BoolFieldType("MOVE", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.PRINT,
				new BoolFieldType("PRINT", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.QUALIFY,
				new BoolFieldType("QUALIFY", true, true, true, true));
			mFieldTypeInfoMap.Add(RightsFieldID.RECIPIENT_NAMES,
				new StringFieldType("RECIPIENT_NAMES", 
				String.Empty, String.Empty, 
				String.Empty, String.Empty));
			mFieldTypeInfoMap.Add(RightsFieldID.RENAME,
				new BoolFieldType("RENAME", true, true, false, false));
			mFieldTypeInfoMap.Add(RightsFieldID.REQUIRES_BIO_DEV,
				new BoolFieldType("REQUIRES_BIO_DEV", false, false, true, true));
			mFieldTypeInfoMap.Add(RightsFieldID.REQUIRES_VERSION_X,
				new IntFieldType("REQUIRES_VERSION_X", 0, 0, 0, 0));	
			mFieldTypeInfoMap.Add(RightsFieldID.RMC_ACCESSIBLE,
				new BoolFieldType("RMC_ACCESSIBLE", true, true, true, true));
			mFieldTypeInfoMap.Add(RightsFieldID.SHOW_THUMBNAILS,
				new BoolFieldType("SHOW_THUMBNAILS", true, true, true, true));
			mFieldTypeInfoMap.Add(RightsFieldID.SIGN,
				new BoolFieldType("SIGN", true, true, true, true));
			mFieldTypeInfoMap.Add(RightsFieldID.VISIBLE,
				new BoolFieldType("VISIBLE", true, true, true, false));
			mFieldTypeInfoMap.Add(RightsFieldID.VIEWABLE,
				new BoolFieldType("VIEWABLE", true, true, true, false));
		}

		/// <summary>
		/// The default value for a type in a particular policy mode.</summary>
		/// <param name="fieldID">The policy field ID</param>
		/// <param name="relativePosition">The policy mode (e.g., CHILD, EXTERNAL)</param>
		/// <returns>Default value</returns>
		public object GetDefault(RightsFieldID fieldID, eRightsTreeRelativePos relativePosition)
		{
			ErrEnum.Assert(mFieldTypeInfoMap.Contains(fieldID));

			return ((aFieldType)mFieldTypeInfoMap[fieldID]).GetDefaultValue(relativePosition);
		}

		/// <summary>
		/// An accessor for the field type information for a designated field ID</summary>
		/// <param name="fieldID">The field ID to use in the lookup</param>
		/// <returns>The field type</returns>
		public aFieldType GetField(RightsFieldID fieldID)
		{
			ErrEnum.Assert(mFieldTypeInfoMap.Contains(fieldID));
			return (aFieldType)mFieldTypeInfoMap[fieldID];
		}

		/// <summary>
		/// An accessor.</summary>
		/// <param name="fieldID">The policy field ID to use during lookup</param>
		/// <returns>The human readable field name.</returns>
		public string GetFieldName(RightsFieldID fieldID)
		{
			if (mFieldTypeInfoMap.Contains(fieldID))
			{
				aFieldType fieldType = GetField(fieldID);
				return fieldType.pName;
			}
			else
			{
				return "UNSUPPORTED FIELD";
			}
		}

		/// <summary>
		/// An accessor to retrieve the policy field's value type.</summary>
		/// <param name="fieldID">The policy field ID to use during lookup</param>
		/// <returns>The value type of this policy field.</returns>
		public TypeCode GetFieldType(RightsFieldID fieldID)
		{
			return GetField(fieldID).pTypeCode;
		}

		/// <summary>
		/// Inquire whether a policy field may be modified.  The check does
		/// not check inherited policies or previous policy override.  This is
		/// a basic mechanism to determine whether the end-user may modify the value
		/// of a designed policy field.</summary>
		/// <param name="fieldID">The policy field ID to use during lookup</param>
		/// <param name="fieldVal">The policy field value; this operation applies
		///		another level of indirection to this value</param>
		/// <returns>Whether the field may be modified by the user</returns>
		public bool IsLocked(RightsFieldID fieldID, object fieldVal)
		{
			aFieldType fieldType = GetField(fieldID);

			ErrEnum.Assert(fieldType.IsTypeMatch(fieldVal));
			return fieldType.IsLocked(fieldVal);
		}

		/// <summary>
		/// Verify whether the particular value is designated to be permitted.  That is,
		/// query whether fieldVal permits queryValue.
		/// </summary>
		/// <param name="fieldID">The policy field ID to use during lookup</param>
		/// <param name="fieldVal">The key policy field's value</param>
		/// <param name="queryVal">Will the configuration permit this query?</param>
		/// <returns>Whether playback is permitted for the given policy value in the
		///		candidate configuration</returns>
		public bool IsPermitted(RightsFieldID fieldID, object fieldVal, object queryVal)
		{
			aFieldType fieldType = GetField(fieldID);

			ErrEnum.Assert(fieldType.IsTypeMatch(fieldVal));
			ErrEnum.Assert(fieldType.IsTypeMatch(queryVal));
			return fieldType.IsPermitted(fieldVal, queryVal);
		}

		/// <summary>
		/// Check whether a policy field value is a rights reduction.
		/// </summary>
		/// <param name="fieldID">The policy field ID to use during lookup</param>
		/// <param name="fieldVal">The policy field value; this operation applies
		///		another level of indirection to this value</param>
		/// <param name="queryVal">Is queryVal a reduction?</param>
		/// <returns>Whether the designated policy field value is a reduction.</returns>
		public bool IsRightsReduction(RightsFieldID fieldID, object fieldVal, object queryVal)
		{
			aFieldType fieldType = GetField(fieldID);

			ErrEnum.Assert(fieldType.IsTypeMatch(fieldVal));
			ErrEnum.Assert(fieldType.IsTypeMatch(queryVal));
			return fieldType.IsRightsReduction(fieldVal, queryVal);
		}
		/// <summary>
		/// Check whether a field value is of a particular type.</summary>
		/// <param name="fieldID">The policy field ID to use during lookup</param>
		/// <param name="obj">The object to check its type</param>
		/// <returns>True iff obj is of the same type as the field's declared
		///		value type</returns>
		public bool IsTypeMatch(RightsFieldID fieldID, object obj)
		{
			return GetField(fieldID).IsTypeMatch(obj);
		}

		/// <summary>
		/// Methods to perform operations for the value types.
		/// </summary>
		public abstract class aFieldType
		{
			protected aFieldType()
			{
			}

			/// <summary>
			/// Constructor for all RMCElement policy field types.</summary>
			/// <param name="name">The human-readable field type name</param>
			/// <param name="ancestor">The value defaulted from an ancestor policy</param>
			/// <param name="self">The value defaulted from the same data element</param>
			/// <param name="child">The value defaulted from a child policy</param>
			/// <param name="external">The value defaulted from an external policy</param>
			public aFieldType(string name, object ancestor,
				object self, object child, object external)
			{
				mName = name;
				mTypeCode = Type.GetTypeCode(ancestor.GetType());

				ErrEnum.Assert(mTypeCode == Type.GetTypeCode(self.GetType()));
				ErrEnum.Assert(mTypeCode == Type.GetTypeCode(child.GetType()));
				ErrEnum.Assert(mTypeCode == Type.GetTypeCode(external.GetType()));

				mAncestorDefault = ancestor;
				mSelfDefault = self;
				mChildDefault = child;
				mExternalDefault = external;
			}

			/// <summary>
			/// The human-readable policy field name.
			/// </summary>
			public string pName
			{
				get
				{
					return mName;
				}
			}
			protected string mName = String.Empty;

			/// <summary>
			/// The value type code.
			/// </summary>
			public TypeCode pTypeCode
			{
				get
				{
					return mTypeCode;
				}
			}			
			protected object mAncestorDefault; // (value_type)
			protected object mSelfDefault;     // (value_type)
			protected object mChildDefault;    // (value_type)
			protected object mExternalDefault; // (value_type)
			protected TypeCode mTypeCode;      // (TypeCode)

			/// <summary>
			/// Specific operation (e.g., boolean has its implementation, while strings 
			/// have another).  This operation tests whether the policy value cannot be changed by
			/// the end-user, and can be controlled only by the creator of the RMC asset.
			/// </summary>
			/// <param name="fieldVal">The value of the policy field being queried</param>
			/// <returns>True iff the value cannot be changed by the end-user</returns> 
			public abstract bool IsLocked(object fieldVal);
			
			/// <summary>
			/// Specific operation (e.g., boolean has its implementation, while strings 
			/// have another).  This operation tests whether the policy value 
			/// affirmatively permits a second value.</summary>
			/// <param name="fieldVal">The value of the policy field being queried</param>
			/// <param name="queryVal">The subquery of the policy field</param>
			/// <returns>True iff the value in question permits another value
			///		(e.g., the default policy fieldVal is true, so that the second
			///		argument to this function the value true).</returns> 
			public abstract bool IsPermitted(object fieldVal, object queryVal);

			/// <summary>
			/// Differences between two values is decided by the value type.  For
			/// instance, RMCElement.BoolFieldType has its own implementation, while
			/// StringFieldType uses a different one.  The implementer decides
			/// what the rules that govern a rights relaxation as this operation has many uses.
			/// </summary>
			/// <param name="fieldVal">The value of record</param>
			/// <param name="queryVal">The subquery</param>
			/// <returns>Whether the subquery is a rights relaxation from the value
			///		of record.</returns>
			public abstract bool IsRightsReduction(object fieldVal, object queryVal);
			/// <summary>
			/// Determine whether the argument is of the same type as the key
			/// TypeCode.  For example, a policy field of type bool is one that
			/// takes a value of true or false.</summary>
			/// <param name="obj">The obj you wish to type check.</param>
			/// <returns>Whether this object is of the type as the policy
			///		field value.</returns>
			public bool IsTypeMatch(object obj)
			{
				return (mTypeCode == Type.GetTypeCode(obj.GetType()));
			}

			/// <summary>
			/// Inquire for the default policy field value.</summary>
			/// <param name="relativePosition">For different policy landscapes,
			///		different fields are defined.  This enumeration of values
			///		describes the different available policy landscapes.</param>
			/// <returns>The default field value given the designated
			///		policy landscape.</returns>
			public object GetDefaultValue(eRightsTreeRelativePos relativePosition)
			{
				switch (relativePosition)
				{
					case eRightsTreeRelativePos.ANCESTOR:
						return mAncestorDefault;
					case eRightsTreeRelativePos.SELF:
						return mSelfDefault;
					case eRightsTreeRelativePos.CHILD:
						return mChildDefault;
					case eRightsTreeRelativePos.EXTERNAL:
						return mExternalDefault;
					default:
						ErrEnum.Assert(false);
						return null;
				}
			}
		}

		/// <summary>
		/// RMCElement's supported boolean field type.
		/// </summary>
		public class BoolFieldType : aFieldType
		{
			public BoolFieldType(string name, bool ancestor,
				bool self, bool child, bool external) :
				base(name, ancestor, self, child, external)
			{
			}

			/// <summary>
			/// Determines whether the specific instance is synchronized.  That is,
			/// check whether it is locked.
			/// </summary>
			public override bool IsLocked(object fieldVal)
			{
				bool boolVal = (bool)fieldVal;

				if (true == boolVal)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Check whether a value, fieldVal, permits another value, queryVal.
			/// </summary>
			public override bool IsPermitted(object fieldVal, object queryVal)
			{
				bool boolVal = (bool)fieldVal;

				if (true == boolVal)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Check whether one value is a rights relaxation from the other.
			/// </summary>
			public override bool IsRightsReduction(object fieldVal, object queryVal)
			{
				bool val = (bool)fieldVal;
				bool subval = (bool)queryVal;

				if (val == subval)
				{
					return false;
				}
				return !subval;
			}
		}

		/// <summary>
		/// RMCElement's integral field type.
		/// </summary>
		public class IntFieldType : aFieldType
		{
			public IntFieldType(string name, int ancestor,
				int self, int child, int external) :
				base(name, ancestor, self, child, external)
			{
			}

			/// <summary>
			/// Determines whether the specific instance is synchronized.  That is,
			/// check whether it is locked.
			/// </summary>
			public override bool IsLocked(object fieldVal)
			{
				if ((int)fieldVal > 0)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Check whether a value, fieldVal, permits another value, queryVal.
			/// </summary>
			public override bool IsPermitted(object fieldVal, object queryVal)
			{
				int val = (int)fieldVal;
				int subval = (int)queryVal;

				return val <= subval;
			}

			/// <summary>
			/// Check whether one value is a rights relaxation from the other.
			/// </summary>
			public override bool IsRightsReduction(object fieldVal, object queryVal)
			{
				int val = (int)fieldVal;
				int subval = (int)queryVal;
				
				return val < subval;
			}
		}
	
		/// <summary>
		/// RMCElement's string field type.
		/// </summary>
		public class StringFieldType : aFieldType
		{
			public StringFieldType(string name, string ancestor,
				string self, string child, string external) :
				base(name, ancestor, self, child, external)
			{
			}

			/// <summary>
			/// Determines whether the specific instance is synchronized.  That is,
			/// check whether it is locked.
			/// </summary>
			public override bool IsLocked(object fieldVal)
			{
				if (0 < ((string)fieldVal).Length)
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Check whether a value, fieldVal, permits another value, queryVal.
			/// </summary>
			public override bool IsPermitted(object fieldVal, object queryVal)
			{
				// always permitted
				return true;
			}

			/// <summary>
			/// Check whether one value is a rights relaxation from the other.
			/// </summary>
			public override bool IsRightsReduction(object fieldVal, object queryVal)
			{
				string val = (string)fieldVal;
				string subval = (string)queryVal;

				if (val == subval)
				{
					return false;
				}
				return (null != subval);
			}
		}
	}
}
