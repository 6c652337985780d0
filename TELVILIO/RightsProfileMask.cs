/*
 * Holds one enabled flag per rights field ID, which RightsCompositor consults when deciding
 * whether a cell exists. Fields enter through AffirmField, which stores true; SetFieldMask then
 * switches them, and both it and GetFieldValue assert that the field was affirmed first. The
 * schema constructor has RightsSchemaMgr set this object up for a schema at ANCESTOR position.
 * Serialization stores the field dictionary and the schema ID as an int.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace TELVILIO
{
  [Serializable]
  public class RightsProfileMask : iRightsSchema, iSerial, ISerializable
  {
    /// <summary>
    /// Asserts the field exists, then casts the stored flag to bool.
    /// </summary>
    public bool GetFieldValue(ZalraRio.RightsFieldID fieldID)
    {
      ErrEnum.Assert(this.ContainsField(fieldID));
      return (bool)mFields[fieldID];
    }

    protected IDictionary mFields;
    protected RightsSchemaID mRightsSchemaID;

    #region CONSTRUCTORS

    public RightsProfileMask()
    {
      mFields = new IntKeyDictionary();
    }

    public RightsProfileMask(RightsSchemaID schemaID)
    {
      mFields = new IntKeyDictionary();
      RightsSchemaMgr.pSingle
        .InitRightsSchema(this, schemaID, eRightsTreeRelativePos.ANCESTOR);
    }

    #endregion

    public void SetFieldMask(ZalraRio.RightsFieldID fieldID, bool mask)
    {
      ErrEnum.Assert(ContainsField(fieldID));
      mFields[fieldID] = mask;
    }

    #region iRightsSchema Members

    public RightsSchemaID pRightsSchemaID
    {
      get { return mRightsSchemaID; }
      set { mRightsSchemaID = value; }
    }

    public System.Collections.ICollection pFieldIDs
    {
      get { return mFields.Keys; }
    }

    public System.Collections.ICollection pFieldValues
    {
      get { return mFields.Values; }
    }

    /// <summary>
    /// Adding and re-affirming both leave the flag true, so affirming re-enables a masked field.
    /// </summary>
    public void AffirmField(ZalraRio.RightsFieldID fieldID, eRightsTreeRelativePos relativePosition)
    {
      if (!this.ContainsField(fieldID))
        mFields.Add(fieldID, true);
      else
        this.SetFieldMask(fieldID, true);
    }

    public bool ContainsField(ZalraRio.RightsFieldID fieldID)
    {
      return mFields.Contains(fieldID);
    }

    #endregion

    #region iSerializable Members

    public string pSerialName
    {
      get { return "TELVILIO.RightsProfileMask"; }
    }

    protected RightsProfileMask(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      mFields = (IDictionary)serializationInfo.GetValue("Fields", typeof(IntKeyDictionary));
      // Written as an int by GetObjectData and cast back to the enum here.
      mRightsSchemaID = (RightsSchemaID)serializationInfo.GetInt32("Schema");
    }

    public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      //
      // Add the serial version information. The FullTypeName value is used
      // by the deserializer to determine the type of object to construct
      // during a deserializing operation. Here the type name is stored for
      // self-documenting purposes only.
      //
      serializationInfo.FullTypeName = pSerialName;
      serializationInfo.AddValue("Fields", mFields);
      serializationInfo.AddValue("Schema", (int)mRightsSchemaID);
    }

    #endregion
  }
}
