/*
 * Wraps another IDictionary and forwards every operation to it, unboxing each key to int on the
 * way in for the indexer, Add, Contains and Remove. Counts, flags, key and value collections,
 * copying and enumeration go straight to the backing dictionary, which is a ListDictionary by
 * default or the one given to the constructor. Serialization stores only that backing dictionary
 * under "Dict", and the deserialization constructor restores it.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Security.Permissions;

#endregion

namespace TELVILIO
{
  /////////////////////////////////////////////////////////////////////////////
  // This dictionary will only accept integer keys
  // doesn't need to conform to anything standard currently
  /////////////////////////////////////////////////////////////////////////////
  [SerializableAttribute]
  public class IntKeyDictionary : IDictionary, iSerial, ISerializable
  {
    #region Public Members
    /// <summary>
    /// Shared with whoever supplied it through the IDictionary constructor, so changes made through
    /// either reference appear in both.
    /// </summary>
    protected IDictionary mDictionary;
    #endregion

    #region IDictionary Interface
    public int Count
    {
      get
      {
        return mDictionary.Count;
      }
    }

    public bool IsFixedSize
    {
      get
      {
        return mDictionary.IsFixedSize;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return mDictionary.IsReadOnly;
      }
    }

    public bool IsSynchronized
    {
      get
      {
        return mDictionary.IsSynchronized;
      }
    }

    public object this[object key]
    {
      get
      {
        // A key whose boxed type cannot unbox to int, such as a long or a string, throws
        // InvalidCastException, and a null key throws NullReferenceException, before the backing
        // dictionary is reached.
        return mDictionary[(int)key];
      }
      set
      {
        mDictionary[(int)key] = value;
      }
    }

    public ICollection Keys
    {
      get { return mDictionary.Keys; }
    }

    public ICollection Values
    {
      get { return mDictionary.Values; }
    }

    public object SyncRoot
    {
      get { return mDictionary.SyncRoot; }
    }

    public void Add(object key, object val)
    {
      // Duplicate keys are handled by the backing dictionary; ListDictionary and Hashtable both
      // throw ArgumentException.
      mDictionary.Add((int)key, val);
    }

    public void Clear()
    {
      mDictionary.Clear();
    }

    public bool Contains(object key)
    {
      return mDictionary.Contains((int)key);
    }

    public void CopyTo(Array array, int index)
    {
      // Copies the backing entries as they are stored, so the keys arrive as boxed ints.
      mDictionary.CopyTo(array, index);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return ((IEnumerable)mDictionary).GetEnumerator();
    }

    /// <summary>
    /// Both explicit enumerators and the public GetEnumerator hand out the backing dictionary's
    /// enumerator, so entries come out in its order.
    /// </summary>
    IDictionaryEnumerator IDictionary.GetEnumerator()
    {
      return mDictionary.GetEnumerator();
    }
    #endregion

    #region Common Constructors
    ///<summary>
    /// Default constructor.
    ///</summary>
    public IntKeyDictionary()
    {
      // ListDictionary searches its entries linearly, which suits small collections.
      mDictionary = new ListDictionary();
    }

    ///<summary>
    /// Constructs an instance from a Dictionary implementation.
    /// IntKeyDictionary becomes essentially a pass through.
    ///</summary>
    public IntKeyDictionary(IDictionary dictionary)
    {
      // The dictionary is used as is, not copied, and keys already in it are not checked for being
      // ints; a null argument makes every later member throw NullReferenceException.
      mDictionary = dictionary;
    }
    #endregion

    #region IDictionary Interface
    public void Remove(object key)
    {
      mDictionary.Remove((int)key);
    }
    #endregion

    #region IDictionary Methods
    public IDictionaryEnumerator GetEnumerator()
    {
      return mDictionary.GetEnumerator();
    }
    #endregion

    #region Serialization Methods
    ///<summary>
    /// Cached local serialization name
    ///</summary>
    private string pLocalSerialName
    {
      get
      {
        return "TELVILIO.IntKeyDictionary";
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
    protected IntKeyDictionary(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      mDictionary = (IDictionary)serializationInfo.GetValue("Dict", typeof(IDictionary));
    }

    ///<summary>
    /// IDeserializationProvider Implementation
    ///</summary>
    public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      // FullTypeName is set to the serial name, and a marker entry under that name with value 0 is
      // written before the backing dictionary.
      serializationInfo.FullTypeName = pSerialName;

      // serialize the local type
      serializationInfo.AddValue(pLocalSerialName, 0);

      serializationInfo.AddValue("Dict", mDictionary);
    }
    #endregion
    #endregion
  }
}
