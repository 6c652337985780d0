/*
 * Tracks one user's standing in a rights container: the container, the certified user whose email
 * identifies them, a first-opened date, and the rights group nodes that list them as recipient.
 * RebuildGroupMembership fills that list by scanning the container, and the group queries and both
 * permission checks walk it. IsPermitted and GetPermissionsFailureString test a field of an
 * element against each group's rights timeline at the time elapsed since the container was
 * created. They grant only when a group's filter permits the query and that group also lists one
 * of the license client's valid email aliases.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace TELVILIO
{
  [Serializable]
	public class RMCAuthor : iSerial, ISerializable
	{
    /// <summary>
    /// Supplies the creation time that anchors every elapsed-time check and the elements
    /// RebuildGroupMembership scans; the parameterless constructor leaves it null.
    /// </summary>
    protected RMContainer mContainer;
    /// <summary>
    /// pEmailAddress reads through this, so it must be set before that property or
    /// RebuildGroupMembership is used.
    /// </summary>
    protected CertifiedUser mCertifiedUser;
    /// <summary>
    /// Midnight of the day the object is built; deserialization replaces it with the stored value.
    /// </summary>
    protected System.DateTime mFirstOpened = System.DateTime.Today;
    protected IList mRightsGroupList = new LinkedList();

    public string pEmailAddress
    {
      get { return mCertifiedUser.pEmailAddress; }
    }

    public DateTime pFirstOpened
    {
      get { return mFirstOpened; }
    }

    public IList pRightsGroupList
    {
      get { return mRightsGroupList; }
    }

    /// <summary>
    /// The Contains check keeps a group from being listed twice when it is added here.
    /// </summary>
    public void AddGroup(RMCRightsGroupNode group)
    {
      if (!mRightsGroupList.Contains(group))
        mRightsGroupList.Add(group);
    }

    /// <summary>
    /// True as soon as any held group reports ANCESTOR for the given node through
    /// FindRelativePosition; with no groups the answer is false. RightsCompositor uses this to
    /// decide whether fields can be edited.
    /// </summary>
    public bool IsGroupOwner(RMCRightsGroupNode group)
    {
      foreach (RMCRightsGroupNode groupNode in mRightsGroupList)
      {
        eRightsTreeRelativePos relativePos =
          groupNode.FindRelativePosition(group);
        if (relativePos == eRightsTreeRelativePos.ANCESTOR)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Matches the given node itself with ==, not its relatives in the tree.
    /// </summary>
    public bool IsInGroup(RMCRightsGroupNode group)
    {
      foreach (RMCRightsGroupNode groupNode in mRightsGroupList)
      {
        if (groupNode == group)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Same walk as IsGroupOwner, but looks for a CHILD relation.
    /// </summary>
    public bool IsUnderGroup(RMCRightsGroupNode group)
    {
      foreach (RMCRightsGroupNode groupNode in mRightsGroupList)
      {
        if (groupNode.FindRelativePosition(group) == eRightsTreeRelativePos.CHILD)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Follows IsPermitted but returns text. If the timeline refuses access for any group, the
    /// search stops at once with a dated message. Example: a container created at 09:00 whose
    /// limiter span comes back as 2 hours gives a message naming 11:00 on that day.
    /// </summary>
    public string GetPermissionsFailureString(RMCElement element,
      ZalraRio.RightsFieldID fieldID, Object query, bool resolveUnsupported)
    {
      string msg = ZalraRio.Blather.String("MessageOpenFailNotNow");

      TimeSpan limiterTimeSpan = new TimeSpan();
      bool haveNoRights = false;

      // Schema ID 0 returns the generic not-now message before any time or rights check.
      if (element.pRightsSchemaID == 0)
        return msg;

      // Precondition: the query object must be of the type the field expects.
      ErrEnum.Assert(RightsFieldMgr.pSingle.IsTypeMatch(fieldID, query));

      if (!ZalraRio.RMCTimeMgr.pSingle.pIsValid)
        return "Current time is not valid.";

      // A TimeSpan, not a count: rights timelines are indexed by offset from container creation,
      // not by wall-clock time.
      TimeSpan msec = ZalraRio.RMCTimeMgr.pSingle.pCurrentTime
        .Subtract(this.mContainer.pTimeCreated);

      bool haveValidRightsGroup = false;

      foreach (RMCRightsGroupNode group in mRightsGroupList)
      {
        // Reset for each group; HaveNoRights fills this flag and limiterTimeSpan through ref.
        bool isECCExpired = false;
        haveNoRights = group.pRightsTimeline.HaveNoRights(element, msec,
          ref limiterTimeSpan, ref isECCExpired);

        if (haveNoRights)
        {
          string retMsg = "";

          // Expired case: the limiter span marks when access ended.
          if (isECCExpired)
          {
            System.DateTime dt = mContainer.pTimeCreated + limiterTimeSpan;

            retMsg =
              "The ECC expired";

            retMsg = retMsg
              + " on " + dt.ToShortDateString()
              + " at " + dt.ToShortTimeString()
              + ".";

            return retMsg;
          }
          else
          {
            // Not-yet case: the limiter span marks when access begins, hence "after".
            System.DateTime dt = mContainer.pTimeCreated + limiterTimeSpan;

            retMsg =
              "The sender has not given you permission to access the file at this time. Please try again";
            
            retMsg = retMsg
              + " on " + dt.ToShortDateString()
              + " after " + dt.ToShortTimeString()
              + ".";

            return retMsg;
          }
        }

        RightsFilter filter = group.pRightsTimeline.GetRightsFilter(element, msec);

        if (filter.ContainsField(fieldID))
        {
          haveValidRightsGroup = true;
          // The foreach below is the whole body of this if, so aliases are checked only for a
          // filter that permits the query.
          if (filter.IsPermitted(fieldID, query))

            foreach (UserEmailAlias emailAlias in ZalraRio.LicenseClientAPI.pSingle.pValidEmailAliases)
            {
              if (group.ContainsRecipient(emailAlias.pEmailAddress))
                return "Permission granted.";
            }
        }
      }

      if (!haveValidRightsGroup)
      {
        return msg;
      }

      return msg;
    }
    
    /// <summary>
    /// Returns resolveUnsupported when the element has schema ID 0 or no group's filter defines the
    /// field. Returns false when the clock is invalid, or when groups define the field but none
    /// both permits the query and lists a valid alias. Example: if the first group lacks the field
    /// and the second permits it with the user's alias as recipient, the result is true from the
    /// second.
    /// </summary>
    public bool IsPermitted(RMCElement element, ZalraRio.RightsFieldID fieldID, 
      Object query, bool resolveUnsupported)
    {
      // Every return path below closes this entry with EndMethodEntry, so any new exit must do the
      // same.
      ZalraRio.DebugLog.BeginMethodEntry("RMCAuthor.IsPermitted ( {0} )", 
        RightsFieldMgr.pSingle.GetFieldName(fieldID));

      if (element.pRightsSchemaID == 0)
      {
        ZalraRio.DebugLog.WriteLine("Unsupported field.");
        ZalraRio.DebugLog.EndMethodEntry();
        return resolveUnsupported;
      }

      ErrEnum.Assert(RightsFieldMgr.pSingle.IsTypeMatch(fieldID, query));

      if (!ZalraRio.RMCTimeMgr.pSingle.pIsValid)
      {
        ZalraRio.DebugLog.WriteLine("Current time is not valid.");
        ZalraRio.DebugLog.WriteLine("PERMISSION DENIED.");
        ZalraRio.DebugLog.EndMethodEntry();
        return false;
      }

      ZalraRio.DebugLog.WriteLine("Current time is: {0}", 
        ZalraRio.RMCTimeMgr.pSingle.pCurrentTime.ToString("MM/dd/yy hh:mm:ss tt"));

      TimeSpan msec = ZalraRio.RMCTimeMgr.pSingle.pCurrentTime
        .Subtract(this.mContainer.pTimeCreated);

      bool haveValidRightsGroup = false;

      // Groups are tried in list order and the first grant wins.
      foreach (RMCRightsGroupNode group in mRightsGroupList)
      {
        RightsFilter filter = group.pRightsTimeline.GetRightsFilter(element, msec);
        if (filter.ContainsField(fieldID))
        {
          haveValidRightsGroup = true;
          if (filter.IsPermitted(fieldID, query))
          {
            foreach (UserEmailAlias emailAlias in ZalraRio.LicenseClientAPI.pSingle.pValidEmailAliases)
            {
              if (group.ContainsRecipient(emailAlias.pEmailAddress))
              {
                ZalraRio.DebugLog.WriteLine("PERMISSION GRANTED.");
                ZalraRio.DebugLog.EndMethodEntry();
                return true;
              }
            }
          }
        }
      }

      if (!haveValidRightsGroup)
      {
        ZalraRio.DebugLog.WriteLine("No match found for field...");
        ZalraRio.DebugLog.WriteLine("Unsupported field.");
        ZalraRio.DebugLog.EndMethodEntry();
        return resolveUnsupported;
      }

      ZalraRio.DebugLog.WriteLine("PERMISSION DENIED.");
      ZalraRio.DebugLog.EndMethodEntry();
      return false;
    }

    /// <summary>
    /// Writes only the email address, followed by a blank line.
    /// </summary>
    public void PrintDebugInfo(System.IO.TextWriter textWriter)
    {
      textWriter.WriteLine(pEmailAddress);
      textWriter.WriteLine();
    }

    /// <summary>
    /// Clears first, so with no container the author ends up in no groups. Otherwise each group
    /// node in the container that lists this author's email is added once.
    /// </summary>
    public void RebuildGroupMembership()
    {
      mRightsGroupList.Clear();

      if (mContainer == null)
        return;

      foreach (RMCElement element in mContainer)
      {
        if (element is RMCRightsGroupNode)
        {
          RMCRightsGroupNode group = (RMCRightsGroupNode)element;
          if (group.ContainsRecipient(this.pEmailAddress))
            AddGroup(group);
        }
      }
    }

    public void RemoveGroup(RMCRightsGroupNode group)
    {
      if (mRightsGroupList.Contains(group))
        mRightsGroupList.Remove(group);
    }

    #region Constructors

    public RMCAuthor() {}

    public RMCAuthor(RMContainer container, CertifiedUser certifiedUser)
    {
      mContainer = container;
      mCertifiedUser = certifiedUser;
    }
    
    #endregion

    #region iSerializable Members

    public string pSerialName
    {
      get { return "TELVILIO.RMCAuthor"; }
    }

    /// <summary>
    /// Keys and types must match those written by GetObjectData; the group list is read back as
    /// LinkedList.
    /// </summary>
    protected RMCAuthor(SerializationInfo serializationInfo, StreamingContext streamingContext)
    {
      mContainer = (RMContainer) serializationInfo.GetValue("Container", typeof(RMContainer));
      mCertifiedUser = (CertifiedUser) serializationInfo.GetValue("CertifiedUser", typeof(CertifiedUser));
      mFirstOpened = (System.DateTime) serializationInfo.GetValue("FirstOpened", typeof(System.DateTime));
      mRightsGroupList = (IList) serializationInfo.GetValue("GroupList", typeof(LinkedList));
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
      // These four key names are what the deserializing constructor reads.
      serializationInfo.AddValue("Container", mContainer);
      serializationInfo.AddValue("CertifiedUser", mCertifiedUser);
      serializationInfo.AddValue("FirstOpened", mFirstOpened);
      serializationInfo.AddValue("GroupList", mRightsGroupList);
    }

    #endregion
  }
}
