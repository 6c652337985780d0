/*
 * Preferences module for the command library, obtained from PrefMgr under a fixed module name and
 * cached in a static field. The public constructor supplies defaults, and the protected
 * constructor restores stored values under the keys GetObjectData writes. The dont-show-again list
 * holds names without duplicates. Reset drops the cached instance, so the next pSingle asks
 * PrefMgr again.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace ZalraRio
{
  [Serializable]
  public class TaceoCommandLibPrefs : iPrefMgrModule, TELVILIO.iSerial, ISerializable
  {
    /// <summary>
    /// Cache behind pSingle, cleared only by Reset.
    /// </summary>
    private static TaceoCommandLibPrefs mSingle = null;

    public bool pNeverShowAgain;
    public int pSecureSendLogLength;
    public bool pOLAddinShowConfirmation;
    public IList pDontShowAgainList;

    public static string pModuleName
    {
      get { return "TaceoCommandLib"; }
    }

    public static TaceoCommandLibPrefs pSingle
    {
      get
      {
        // Created on first access through PrefMgr.AffirmModule and cast to this type.
        if (mSingle == null)
          mSingle = (TaceoCommandLibPrefs)PrefMgr.pSingle.AffirmModule(pModuleName, typeof(TaceoCommandLibPrefs));
        return mSingle;
      }
    }

    public void ClearDontShowAgain()
    {
      pDontShowAgainList.Clear();
    }

    /// <summary>
    /// Names are matched with Equals, so string contents decide, not identity.
    /// </summary>
    public bool GetDontShowAgain(string name)
    {
      return pDontShowAgainList.Contains(name);
    }

    public TaceoCommandLibPrefs()
    {
      // Defaults: log length 30, confirmation shown, never-show-again off, empty list.
      pSecureSendLogLength = 30;
      pNeverShowAgain = false;
      pOLAddinShowConfirmation = true;
      pDontShowAgainList = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Skips names already listed, so each name appears once.
    /// </summary>
    public void SetDontShowAgain(string name)
    {
      if (!pDontShowAgainList.Contains(name))
        pDontShowAgainList.Add(name);
    }

    /// <summary>
    /// Later pSingle calls ask PrefMgr for the module again.
    /// </summary>
    public static void Reset()
    {
      mSingle = null;
    }

    #region iPrefsModule Members

    public byte[] SerializeModuleToBytes()
    {
      return TELVILIO.SerialMgr.SerialToBytes(this);
    }

    #endregion

    #region iSerializable Members

    private string pLocalSerialName
    {
      get { return "ZalraRio.TaceoCommandLibPrefs"; }
    }

    public string pSerialName
    {
      get { return pLocalSerialName; }
    }

    /// <summary>
    /// Keys must match those written in GetObjectData.
    /// </summary>
    protected TaceoCommandLibPrefs(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      pSecureSendLogLength = serializationInfo.GetInt32("SecureSendLogLength");
      pNeverShowAgain = serializationInfo.GetBoolean("NeverShowAgain");
      pOLAddinShowConfirmation = serializationInfo.GetBoolean("OLAddinShowConfirmation");
      pDontShowAgainList = (IList)serializationInfo.GetValue(
        "DontShowAgain", typeof(IList));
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
      serializationInfo.AddValue(pLocalSerialName, 0);

      serializationInfo.AddValue("SecureSendLogLength", pSecureSendLogLength);
      serializationInfo.AddValue("NeverShowAgain", pNeverShowAgain);
      serializationInfo.AddValue("OLAddinShowConfirmation", pOLAddinShowConfirmation);
      serializationInfo.AddValue("DontShowAgain", pDontShowAgainList);
    }

    #endregion
  }
}
