using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace TELVILIO
{
  [SerializableAttribute]
  public class EnumRemappingContext : iSerial, ISerializable, iPostSerial
  {
    private IDictionary mNameToEnumDescriptor;
    /// <summary>
    /// Keys are registered enum names. The values stay null until Restore builds a remapper.
    /// </summary>
    private IDictionary mNameToEnumRemapper = new Hashtable();

    public EnumRemappingContext()
    {
    }

    private IDictionary GetEnumDescriptors()
    {
      IDictionary retVal = new Hashtable();

      foreach (DictionaryEntry dictEntry in mNameToEnumRemapper)
      {
        string strVal = dictEntry.Key as string;

        // Saves the current descriptor for each registered name. A name unknown to EnumMgr is
        // stored as null.
        retVal.Add(strVal, EnumMgr.GetEnumDescriptor(strVal));
      }

      return retVal;
    }

    public EnumRemapper GetRemapper(string name)
    {
      if (mNameToEnumRemapper.Contains(name))
      {
        return mNameToEnumRemapper[name] as EnumRemapper;
      }

      return null;
    }

    public void RegisterEnum(string name)
    {
      if (!mNameToEnumRemapper.Contains(name))
      {
        // Registers the name with a null placeholder, so it is saved and GetRemapper returns null
        // until a remap exists.
        mNameToEnumRemapper.Add(name, null);
      }
    }

    private void Restore(IDictionary enumDescriptors)
    {
      foreach (DictionaryEntry dictEntry in enumDescriptors)
      {
        string strVal = dictEntry.Key as string;

        EnumDescriptor baseDescriptor = EnumMgr.GetEnumDescriptor(strVal);
        EnumDescriptor prevDescriptor = dictEntry.Value as EnumDescriptor;

        //
        // Only bother adding remaps if the enum has been registered in
        // this instance of the program, note possibility of remapper already 
        // being present because of constructing through deserialization constructor
        //
        if ((baseDescriptor != null) && (!mNameToEnumRemapper.Contains(strVal)))
        {
          //
          // base the remapper off the new descriptor, 
          // remap from the previous descriptor
          //
          mNameToEnumRemapper.Add(strVal, baseDescriptor.CreateRemapper(prevDescriptor));
        }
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
        return "TELVILIO.EnumRemappingContext";
      }
    }

    #region iSerial Implementation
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
    protected EnumRemappingContext(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      mNameToEnumDescriptor = (IDictionary)serializationInfo.GetValue("Descriptors", typeof(IDictionary));

      // Restore is deferred until after deserialization, since nested objects in a
      // SerializationInfo may not be complete during the constructor.
      SerialMgr.RegisterPostSerial(this);
    }

    ///<summary>
    /// IDeserializationProvider Implementation
    ///</summary>
    public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      serializationInfo.FullTypeName = pSerialName;

      // serialize the local type
      serializationInfo.AddValue(pLocalSerialName, 0);

      serializationInfo.AddValue("Descriptors", GetEnumDescriptors());
    }
    #endregion
    #endregion

    #region IPostDeserialize Implementation
    public void PostSerial(bool deserialize)
    {
      Restore(mNameToEnumDescriptor);

      // Drops the stored descriptors once they have been turned into remappers.
      mNameToEnumDescriptor = null;
    }
    #endregion
  }
}
