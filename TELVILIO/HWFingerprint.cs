using System;
using System.Text;
using System.Management;
using System.Security.Cryptography;
using ZalraRio;

/********************************************************************************************************************
 * Static utility classes - hardware fingerprint
*********************************************************************************************************************/
namespace TELVILIO
{
  /// <summary>
  /// Generates a string that can be used to identify a hardware fingerprint.
  /// </summary>
  public class HWFingerprint
  {
    #region Public Members

    /// <summary>
    /// Global reference to the singleton instance of this class
    /// </summary>
    public static HWFingerprint pSingle
    {
      // Lazy creation with no locking. Construction runs the WMI queries and hashing through
      // Refresh, so the first access is slow.
      get
      {
        if (mSingle == null)
        {
          mSingle = new HWFingerprint();
        }

        return mSingle;
      }
    }

    /// <summary>
    /// The fingerprint of the machine as a SHA1 hash value
    /// </summary>
    public byte[] pBytes
    {
      get
      {
        return mBytes;
      }
    }

    /// <summary>
    /// The fingerprint of the machine as a hexadecimal string
    /// </summary>
    public string pStr
    {
      get { return mStr; }
    }

    /// <summary>
    /// A plaintext string holding as much information about the hardware as possible
    /// </summary>
    public string pHardwareIDString
    {
      get
      {
        // Refresh never sets this field, so the first read runs the WMI queries again rather than
        // reusing the string that was hashed.
        if (mHardwareIDString == string.Empty)
        {
          mHardwareIDString = GetHardwareIDString();
        }

        return mHardwareIDString;
      }
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// The singleton instance
    /// </summary>
    private static HWFingerprint mSingle;

    /// <summary>
    /// The cached fingerprint of this machine (SHA1 hash value).
    /// </summary>
    private byte[] mBytes;

    /// <summary>
    /// The cached fingerprint of this machine (hexadecimal hash string).
    /// </summary>
    string mStr = string.Empty;

    /// <summary>
    /// The cached plaintext hardware information string.
    /// </summary>
    string mHardwareIDString = string.Empty;

    /// <summary>
    /// Singleton constructor
    /// </summary>
    protected HWFingerprint()
    {
      DebugLog.BeginMethodEntry("HWFingerprint.HWFingerprint ()");

      // The fingerprint is computed once here. Later hardware changes show up only after Refresh
      // is called explicitly.
      Refresh();

      DebugLog.EndMethodEntry();
    }

    /// <summary>
    /// Retrieves a plaintext string holding as much information about the hardware as possible
    /// </summary>
    protected virtual string GetHardwareIDString()
    {
      DebugLog.BeginMethodEntry("HWFingerprint.GetHardwareIDString ()");

      // The byte order of this string decides the hash. Changing a query, a section label or the
      // separator changes every machine's fingerprint.
      StringBuilder buildStr = new StringBuilder(1024);

      //
      // BIOS info
      //
      ManagementObjectSearcher sql = new ManagementObjectSearcher("SELECT Version, SerialNumber, Manufacturer FROM Win32_BIOS");
      ManagementObjectCollection results = sql.Get();
      // Each matching WMI instance adds its own section. For example, a machine with two video
      // controllers gets two VIDEO blocks.
      foreach (ManagementObject result in results)
      {
        buildStr.Append("BIOS:\n");
        // A newline is appended even for null properties, so each value keeps its position and a
        // missing value cannot shift the next one into its slot.
        foreach (PropertyData prop in result.Properties)
        {
          if (prop.Value != null)
          {
            buildStr.Append(prop.Value);
          }
          buildStr.Append("\n");
        }
      }

      //
      // Motherboard info
      //
      sql = new ManagementObjectSearcher("SELECT Manufacturer, Product, SerialNumber FROM Win32_BaseBoard");
      results = sql.Get();
      foreach (ManagementObject result in results)
      {
        buildStr.Append("BASEBOARD:\n");
        foreach (PropertyData prop in result.Properties)
        {
          if (prop.Value != null)
          {
            buildStr.Append(prop.Value);
          }
          buildStr.Append("\n");
        }
      }

      //
      // CPU info
      //
      sql = new ManagementObjectSearcher("SELECT Name, Description FROM Win32_Processor");
      results = sql.Get();
      foreach (ManagementObject result in results)
      {
        buildStr.Append("PROCESSOR:\n");
        foreach (PropertyData prop in result.Properties)
        {
          if (prop.Value != null)
          {
            buildStr.Append(prop.Value);
          }
          buildStr.Append("\n");
        }
      }

      //
      // Video adapter
      //
      sql = new ManagementObjectSearcher("SELECT VideoProcessor, DeviceID, PNPDeviceID FROM Win32_VideoController");
      results = sql.Get();
      foreach (ManagementObject result in results)
      {
        buildStr.Append("VIDEO:\n");
        foreach (PropertyData prop in result.Properties)
        {
          if (prop.Value != null)
          {
            buildStr.Append(prop.Value);
          }
          buildStr.Append("\n");
        }
      }

      string retVal = buildStr.ToString();

      DebugLog.WriteLine("HWID String:");
      DebugLog.WriteLine(retVal);

      DebugLog.EndMethodEntry();
      return retVal;
    }

    /// <summary>
    /// Hash an identifier string with the SHA1 algorithm.
    /// </summary>
    /// <param name="idStr">The identifier string</param>
    /// <returns>
    /// The SHA1 hash
    /// </returns>
    protected virtual byte[] HashIDStr(string idStr)
    {
      DebugLog.BeginMethodEntry("HWFingerprint.HashIDStr ()");

      //
      // convert the string to a byte array
      //
      UnicodeEncoding enc = new UnicodeEncoding();
      byte[] arrayToHash = new byte[enc.GetByteCount(idStr)];
      enc.GetBytes(idStr, 0, idStr.Length, arrayToHash, 0);

      //
      // form the hash (160-bit)
      //
      SHA1 hasher = new SHA1Managed();
      // SHA1 output is always 20 bytes, whatever the length of the input string.
      byte[] retVal = hasher.ComputeHash(arrayToHash);

      DebugLog.EndMethodEntry();
      return retVal;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Recalculates the fingerprint of this machine.
    /// </summary>
    public void Refresh()
    {
      //
      // generate the string of IDs.
      //
      string fingerprint = GetHardwareIDString();

      //
      // Hash it down to something usable.
      //
      mBytes = HashIDStr(fingerprint);

      //
      // Cache the hexadecimal form.
      //
      mStr = HexConvert.BytesToHexStr(mBytes);
    }

    /// <summary>
    /// convert this class to its string representation.
    /// </summary>
    /// <returns>
    /// the string representation of this class
    /// </returns>
    public override string ToString()
    {
      return mStr;
    }
    #endregion
  }
}
