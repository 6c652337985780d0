/*
 * Keeps a process-wide registry of enum descriptors by name. RegisterEnum reuses an existing
 * descriptor object and reinitializes it, so descriptors already returned by GetEnumDescriptor see
 * the new contents; unknown names yield null.
 */
using System;
using System.Collections;

namespace TELVILIO
{
  public class EnumMgr
  {
    private static IDictionary mNameToEnumDescriptor = new Hashtable();

    public static EnumDescriptor GetEnumDescriptor(string name)
    {
      if (!mNameToEnumDescriptor.Contains(name))
      {
        return null;
      }

      return mNameToEnumDescriptor[name] as EnumDescriptor;
    }

    public static void RegisterEnum(string name, Type enumType, object deprecatedID)
    {
      EnumDescriptor descriptor = null;

      if (!mNameToEnumDescriptor.Contains(name))
      {
        mNameToEnumDescriptor.Add(name, new EnumDescriptor());
      }

      descriptor = mNameToEnumDescriptor[name] as EnumDescriptor;
      descriptor.InitFromEnum(enumType, deprecatedID);
    }
  }
}
