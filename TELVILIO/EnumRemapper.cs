/*
 * Holds a table from earlier enum values to current ones plus a fallback deprecated ID, filled
 * through AddRemap and SetDeprecatedID and then queried with Remap or RemapInt.
 */
using System;
using System.Collections;
using System.Security.Permissions;

namespace TELVILIO
{
  public class EnumRemapper
  {
    private object mDeprecatedID;
    private bool mNeedsRemap;
    private IDictionary mPrevToCurrent;

    public object pDeprecatedID
    {
      get
      {
        return mDeprecatedID;
      }
    }

    public int pDeprecatedIntID
    {
      get
      {
        return (int)mDeprecatedID;
      }
    }

    public void AddRemap(object prevVal, object currentVal)
    {
      if (mPrevToCurrent == null)
      {
        mPrevToCurrent = new Hashtable();
      }

      // Hashtable.Add throws ArgumentException if the same previous value is added twice.
      mPrevToCurrent.Add(prevVal, currentVal);

      mNeedsRemap = true;
    }

    public EnumRemapper()
    {
    }

    public object Remap(object val)
    {
      return Remap(val, true);
    }

    /// <summary>
    /// With no remaps added, every value passes through unchanged. Values missing from the table
    /// come back as given when forceLiteralRemap is true, which the one-argument overload passes,
    /// and otherwise become the deprecated ID; this includes values CreateRemapper left out because
    /// they did not change.
    /// </summary>
    public object Remap(object val, bool forceLiteralRemap)
    {
      if (!mNeedsRemap)
      {
        return val;
      }

      ErrEnum.Assert(mPrevToCurrent != null);

      if (mPrevToCurrent.Contains(val))
      {
        return mPrevToCurrent[val];
      }

      if (forceLiteralRemap)
      {
        return val;
      }

      return mDeprecatedID;
    }

    public int RemapInt(int val)
    {
      return (int)Remap(val);
    }

    public void SetDeprecatedID(object deprecatedID)
    {
      mDeprecatedID = deprecatedID;
    }
  }
}
