/*
 * Finds the installed version number under the registry key HKLM\SOFTWARE\Microsoft\Office by
 * probing subkeys 12.0 down to 8.0, and caches the first one found in a static field.
 */
using Microsoft.Win32;

namespace TELVILIO
{
	internal class OfficeUtil
	{
    /// <summary>
    /// -1 means not probed yet; any other value, including 0 for none found, is returned without
    /// touching the registry again.
    /// </summary>
    private static int mOfficeVersion = -1;

    public static bool UsingOffice2007
    {
      get
      {
        // 12 is the highest version the probe can return, so this is true exactly when subkey 12.0
        // exists.
        return OfficeVersion >= 12;
      }
    }

    public static int OfficeVersion
    {
      get
      {
        if (mOfficeVersion >= 0)
        {
          return mOfficeVersion;
        }

        RegistryKey rk = Registry.LocalMachine;

        // If this key is missing rk is null, every probe below throws NullReferenceException into
        // its empty catch, and the result becomes 0.
        rk = rk.OpenSubKey(@"SOFTWARE\Microsoft\Office");

        try
        {
          // Probing newest first means the highest version wins; with both 11.0 and 12.0 present
          // the result is 12.
          RegistryKey keyVersion12 = rk.OpenSubKey("12.0");
          if (keyVersion12 != null)
          {
            mOfficeVersion = 12;
            return mOfficeVersion;
          }
        }
        catch
        {
        }

        try
        {
          RegistryKey keyVersion11 = rk.OpenSubKey("11.0");
          if (keyVersion11 != null)
          {
            mOfficeVersion = 11;
            return mOfficeVersion;
          }
        }
        catch
        {
        }

        try
        {
          RegistryKey keyVersion10 = rk.OpenSubKey("10.0");
          if (keyVersion10 != null)
          {
            mOfficeVersion = 10;
            return mOfficeVersion;
          }
        }
        catch
        {
        }

        try
        {
          RegistryKey keyVersion9 = rk.OpenSubKey("9.0");
          if (keyVersion9 != null)
          {
            mOfficeVersion = 9;
            return mOfficeVersion;
          }
        }
        catch
        {
        }

        try
        {
          RegistryKey keyVersion8 = rk.OpenSubKey("8.0");
          if (keyVersion8 != null)
          {
            mOfficeVersion = 8;
            return mOfficeVersion;
          }
        }
        catch
        {
        }

        mOfficeVersion = 0;
        return mOfficeVersion;
      }
    }
	}
}
