/*
 * Records the names and values of an enum type and builds a remapper that translates values saved
 * under an earlier layout of the enum to the values the same names carry now. InitFromEnum fills
 * two Hashtables, name to value and value to name. CreateRemapper runs on the current descriptor
 * and takes the previous one, matching entries by name and sending vanished names to the
 * deprecated ID. Only the value-to-name map is serialized, and it is the only part CreateRemapper
 * reads from the previous descriptor.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace TELVILIO
{
  [Serializable]
  public class EnumDescriptor : iSerial, ISerializable
  {
    /// <summary>
    /// Value that previous values are sent to when their name no longer exists; copied into each
    /// remapper.
    /// </summary>
    private object mDeprecatedID;
    private IDictionary mNameToValue;
    private IDictionary mValueToName;

    public EnumRemapper CreateRemapper(EnumDescriptor prevDescriptor)
    {
      // Requires InitFromEnum on this descriptor and a value-to-name map on prevDescriptor, such
      // as one restored by deserialization.
      ErrEnum.Assert(mNameToValue != null);
      ErrEnum.Assert(prevDescriptor.mValueToName != null);

      EnumRemapper remapper = new EnumRemapper();
      remapper.SetDeprecatedID(mDeprecatedID);

      foreach (DictionaryEntry dictEntry in prevDescriptor.mValueToName)
      {
        object prevValue = dictEntry.Key;
        object currentValue = null;

        string strVal = dictEntry.Value as string;
        ErrEnum.Assert(strVal != null);

        if (mNameToValue.Contains(strVal))
        {
          //
          // get the current value that string key maps to
          //
          currentValue = mNameToValue[strVal];
        }
        else
        {
          //
          // the previous value no longer exists, map to the deprecated value
          //
          currentValue = mDeprecatedID;
        }

        // Both values must unbox to int. Example: previous {0 Red, 1 Green, 2 Blue} against
        // current Red=0, Blue=1 with deprecated -1 gives remaps 1 to -1 and 2 to 1, and none for
        // Red.
        if ((int)prevValue != (int)currentValue)
        {
          //
          // only remap if the previous value doesn't match current value
          //
          remapper.AddRemap(prevValue, currentValue);
        }
      }

      return remapper;
    }

    public EnumDescriptor()
    {
    }

    public void InitFromEnum(Type enumType, object deprecatedID)
    {
      mDeprecatedID = deprecatedID;
      mNameToValue = new Hashtable();
      mValueToName = new Hashtable();

      string[] enumNames = Enum.GetNames(enumType);
      Array enumValues = Enum.GetValues(enumType);

      int index = 0;
      foreach (string enumName in enumNames)
      {
        // Names pair with values by index because Enum.GetNames and Enum.GetValues return the same
        // order; two names sharing one value make the value-to-name Add throw ArgumentException.
        mNameToValue.Add(enumName, enumValues.GetValue(index));
        mValueToName.Add(enumValues.GetValue(index), enumName);

        index++;
      }
    }

    #region Serialization Methods
    ///<summary>
    /// Cached local serialization name
    ///</summary>
    private string pLocalSerialName
    {
      get
      {
        return "TELVILIO.EnumDescriptor";
      }
    }

    #region iSerial Interface
    ///<summary>
    /// Returns Local Serialization name
    ///</summary>
    public string pSerialName
    {
      get
      {
        return pLocalSerialName;
      }
    }

    ///<summary>
    /// Deserialization constructor
    ///</summary>
    protected EnumDescriptor(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      mValueToName = (IDictionary)serializationInfo.GetValue("ValueToName", typeof(IDictionary));
    }

    ///<summary>
    /// IDeserializationProvider Implementation
    ///</summary>
    public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      serializationInfo.FullTypeName = pSerialName;

      // serialize the local type
      serializationInfo.AddValue(pLocalSerialName, 0);

      serializationInfo.AddValue("ValueToName", mValueToName);
    }
    #endregion
    #endregion
  }
}
