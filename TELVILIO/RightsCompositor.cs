/*
 * Lays out the rights fields of a set of elements as a grid under one rights group at one time
 * offset, for viewing and editing. Each Row pairs an element with its filter from the group's
 * timeline and, if there is one, from the parent timeline. Each Column is a field ID registered
 * through AffirmField and caches a summary over all rows, and RowCol addresses one cell, or a
 * whole column when its row is null. Changes of group, time, rows or values refresh row filters
 * and recompute column caches, and writes pass checks for presence, locking and legality before
 * they reach the rights group. ChangeRightsGroup must run before AddElement, which reads the
 * timeline.
 */
using System;
using System.Collections;

namespace TELVILIO
{
  public class RightsCompositor : iRightsSchema
	{
    /// <summary>
    /// Cached summary of one field over all rows, filled by UpdateColumn rather than kept live.
    /// </summary>
    public class Column
    {
      public ZalraRio.RightsFieldID mFieldID;
      public bool mExists = false;
      public bool mIsHomogeneous = false;
      public bool mIsLocked = false;
      /// <summary>
      /// Holds the shared value when mIsHomogeneous is true, otherwise null.
      /// </summary>
      public object mValue = null;
      /// <summary>
      /// Number of rows whose filter holds this field; RowCol.GetFieldValue returns null when it is
      /// 0.
      /// </summary>
      public int pCount = 0;

      public Column(ZalraRio.RightsFieldID fieldID)
      {
        mFieldID = fieldID;
      }
    }

    public class Row
    {
      public RMCElement mElement;
      public RightsFilter mFilter;
      /// <summary>
      /// Filter for the same element from the parent timeline, or null when the timeline has no
      /// parent; UpdateRow sets it and the constructor does not.
      /// </summary>
      public RightsFilter mParentFilter;

      /// <summary>
      /// Checks only the filter; RowCol.pExists also consults the element's profile mask.
      /// </summary>
      public bool FieldExists(Column col)
      {
        return mFilter.ContainsField(col.mFieldID);
      }

      public object GetFieldValue(RightsCompositor.Column col)
      {
        if (!FieldExists(col))
          return null;

        return mFilter.GetFieldValue(col.mFieldID);
      }

      public Row(RMCElement element, RightsFilter filter)
      {
        mElement = element;
        mFilter = filter;
      }
    }

    /// <summary>
    /// Address of one cell; a null pRow stands for the whole column, and pCompositor must be set
    /// before locking or value access.
    /// </summary>
    public class RowCol
    {
      public RightsCompositor.Row pRow;
      public RightsCompositor.Column pCol;
      public RightsCompositor pCompositor;

      /// <summary>
      /// For a cell, the field must be in the row's filter and, when the element has a profile
      /// mask, enabled in that mask; for a whole column the cached mExists is used.
      /// </summary>
      public bool pExists
      {
        get
        {
          ErrEnum.Assert(pCol != null);
          if (pRow == null)
            return pCol.mExists;

          if (!pRow.FieldExists(pCol))
            return false;

          RightsProfileMask mask = pRow.mElement.pRightsProfileMask;
          if (mask == null)
            return true;

          return mask.GetFieldValue(pCol.mFieldID);
        }
      }

      public bool pIsLocked
      {
        get
        {
          ErrEnum.Assert(pCol != null);
          if (pRow == null)
            return pCol.mIsLocked;

          return pCompositor.IsFieldLocked(pRow, pCol);
        }
      }

      public object GetFieldValue()
      {
        ErrEnum.Assert(pCol != null);
        if (pCol.pCount == 0)
          return null;

        object obj;
        if (pRow == null)
          obj = pCompositor.GetFieldValue(pCol);
        else
          obj = pCompositor.GetFieldValue(pRow, pCol);

        return obj;
      }

      public bool IsLegalFieldValue(object obj)
      {
        ErrEnum.Assert(pCol != null);
        if (pRow == null)
          return true;
        
        return pCompositor.IsLegalFieldValue(pRow, pCol, obj);
      }

      /// <summary>
      /// A null row writes the value to every row of the column.
      /// </summary>
      public void SetFieldValue(object obj)
      {
        ErrEnum.Assert(pCol != null);
        if (pRow == null)
          pCompositor.SetFieldValue(pCol, obj);
        else
          pCompositor.SetFieldValue(pRow, pCol, obj);
      }
    }

    private RMCRightsGroupNode mRightsGroup;
    /// <summary>
    /// Rows are keyed by element, so an element appears at most once.
    /// </summary>
    protected IDictionary mRows = new System.Collections.Specialized.HybridDictionary();
    protected IDictionary mColumns = new System.Collections.Specialized.HybridDictionary();
    private RightsTimeline mTimeline;
    /// <summary>
    /// Kept only to tell whether a new time falls under a different marker.
    /// </summary>
    private RightsTimeline.TimeMarker mTimeMarker;
    protected RightsSchemaID mRightsSchemaID;
    private TimeSpan mTime = TimeSpan.Zero;

    public int pCount
    {
      get { return mRows.Count; }
    }

    public IDictionary pRows
    {
      get { return mRows; }
    }

    public IDictionary pColumns
    {
      get { return mColumns; }
    }

    #region Row and Column Management

    /// <summary>
    /// Needs a timeline from ChangeRightsGroup. Asserts that the element's filter uses this
    /// compositor's schema, and ignores elements already present.
    /// </summary>
    public void AddElement(RMCElement element)
    {
      RightsFilter filter = mTimeline.GetRightsFilter(element, mTime);
      ErrEnum.Assert(pRightsSchemaID == filter.pRightsSchemaID);

      if (!mRows.Contains(element))
      {
        Row row = new Row(element, filter);
        mRows.Add(element, row);

        // UpdateRow also sets the parent filter, which the Row constructor leaves null.
        UpdateRow(row);
        UpdateColumns();
      }
    }

    public void ChangeRightsGroup(RMCRightsGroupNode rightsGroup)
    {
      if (rightsGroup == null)
        return;

      mRightsGroup = rightsGroup;
      // Switching to a group that shares the current timeline changes the group used for locking
      // but refreshes nothing.
      if (mTimeline != mRightsGroup.pRightsTimeline)
      {
        mTimeline = mRightsGroup.pRightsTimeline;
        mTimeMarker = mTimeline.FindCurrentTimeMarker(mTime);

        UpdateRows();
        UpdateColumns();
      }
    }

    /// <summary>
    /// The time is always stored, but rows are refreshed only when it crosses into another marker.
    /// Example: with markers at 0 and 7 days, moving from day 1 to day 3 recomputes nothing, while
    /// moving to day 8 refreshes rows and columns.
    /// </summary>
    public void ChangeTime(TimeSpan time)
    {
      mTime = time;
      if (mTimeline != null)
      {
        RightsTimeline.TimeMarker timeMarker = mTimeline.FindCurrentTimeMarker(time);
        if (timeMarker != mTimeMarker)
        {
          mTimeMarker = timeMarker;
          UpdateRows();
          UpdateColumns();
        }
      }
    }

    /// <summary>
    /// Columns stay registered and their summaries drop to the empty state.
    /// </summary>
    public void Clear()
    {
      mRows.Clear();
      UpdateColumns();
    }

    /// <summary>
    /// Rows lacking the field are skipped. Example: values 5, 5 give homogeneous 5, while 5, 7 give
    /// not homogeneous with null at the second row. A null first value leaves mValue null, so the
    /// next value becomes the candidate; no rows gives false.
    /// </summary>
    private void ComputeColumnIsHomogeneous(Column col)
    {
      col.mIsHomogeneous = false;
      col.mValue = null;

      if (mRows.Count == 0)
        return;

      object test;

      foreach (Row row in mRows.Values)
      {
        if (row.FieldExists(col))
        {
          test = row.GetFieldValue(col);
          if (col.mValue == null)
          {
            col.mIsHomogeneous = true;
            col.mValue = test;
          }
          else if (!Object.Equals(col.mValue, test))
          {
            col.mIsHomogeneous = false;
            col.mValue = null;
            return;
          }
        }
      }
    }

    private void ComputeColumnExists(Column col)
    {
      col.mExists = false;

      foreach (Row row in mRows.Values)
      {			
				if (row.FieldExists(col))
        {
          col.mExists = true;
          return;
        }
      }
    }

    /// <summary>
    /// Starts as locked and clears at the first unlocked row, so a column with no rows reads as
    /// locked.
    /// </summary>
    private void ComputeColumnIsLocked(Column col)
    {
      col.mIsLocked = true;

      foreach (Row row in mRows.Values)
      {
        if (!IsFieldLocked(row, col))
        {
          col.mIsLocked = false;
          return;
        }
      }
    }

    private void ComputeColumnRowCount(Column col)
    {
      col.pCount = 0;

      RightsFilter filter;
      foreach (Row row in mRows.Values)
      {
        filter = row.mFilter;
        if (filter.ContainsField(col.mFieldID))
          col.pCount ++;
      }
    }

    #endregion

    public object GetFieldValue(Column col)
    {
      return col.mValue;
    }

    /// <summary>
    /// Whenever the field exists, the row's own filter value is returned, locked or not; otherwise
    /// the result is null.
    /// </summary>
    public object GetFieldValue(Row row, Column col)
    {
      if (!row.FieldExists(col))
        return null;

      if (IsFieldLocked(row, col))
      {
        if (row.mParentFilter == null)
          return row.mFilter.GetFieldValue(col.mFieldID);
        else
          return row.mFilter.GetFieldValue(col.mFieldID);
      }

      return row.mFilter.GetFieldValue(col.mFieldID);
    }

    /// <summary>
    /// Precondition: the field must have been registered through AffirmField.
    /// </summary>
    public Column GetColumn(ZalraRio.RightsFieldID fieldID)
    {
      ErrEnum.Assert(mColumns.Contains(fieldID));
      return (Column)mColumns[fieldID];
    }

    public Row GetRow(RMCElement element)
    {
      return (Row)mRows[element];
    }

    /// <summary>
    /// A field is locked unless the group, its container and its author all exist and the author
    /// owns the group. For an owner, an absent field is locked, a row without a parent filter is
    /// editable, and otherwise RightsFieldMgr decides from the parent's value.
    /// </summary>
    public bool IsFieldLocked(RightsCompositor.Row row, RightsCompositor.Column column)
    {
      if (mRightsGroup == null || mRightsGroup.pContainer == null || mRightsGroup.pContainer.pAuthor == null)
        return true;

      if (mRightsGroup.pContainer.pAuthor.IsGroupOwner(mRightsGroup))
      {
        if (!row.FieldExists(column))
          return true;
        
        if (row.mParentFilter == null)
          return false;

        object parentValue = row.mParentFilter.GetFieldValue(column.mFieldID);
        return RightsFieldMgr.pSingle.IsLocked(column.mFieldID, parentValue);
      }

      return true;
    }

    /// <summary>
    /// An absent field or a wrong type is illegal. Without a parent filter, any value of the right
    /// type is legal; otherwise RightsFieldMgr must permit the value under the parent's value.
    /// </summary>
    public bool IsLegalFieldValue(Row row, Column column, object obj)
    {
      if (!row.FieldExists(column))
        return false;

      if (!RightsFieldMgr.pSingle.IsTypeMatch(column.mFieldID, obj))
        return false;

      if (row.mParentFilter == null)
        return true;

      object parentValue = row.mParentFilter.GetFieldValue(column.mFieldID);
      return RightsFieldMgr.pSingle.IsPermitted(column.mFieldID, parentValue, obj);
    }

    /// <summary>
    /// Reads the group, its container and its author without the null checks IsFieldLocked makes,
    /// so all three must be set.
    /// </summary>
    public bool IsLocked()
    {
      return !mRightsGroup.pContainer.pAuthor.IsGroupOwner(mRightsGroup);
    }

    /// <summary>
    /// Writes each row, then recomputes only this column.
    /// </summary>
    public void SetFieldValue(Column col, object obj)
    {
      foreach (Row row in mRows.Values)
      {
        SetFieldValueSansUpdate(row, col, obj);
      }
      UpdateColumn(col);
    }

    public void SetFieldValue(Row row, Column col, object obj)
    {
      SetFieldValueSansUpdate(row, col, obj);
      UpdateColumn(col);
    }

    /// <summary>
    /// Silently skips absent, locked or illegal cells, so a column write can change some rows and
    /// not others.
    /// </summary>
    private void SetFieldValueSansUpdate(Row row, Column col, object obj)
    {
      if (!row.FieldExists(col))
        return;

      if (IsFieldLocked(row, col))
        return;

      if (!IsLegalFieldValue(row, col, obj))
        return;

      // The value goes into the rights group at the compositor's current time offset.
      mRightsGroup.SetFieldValue(row.mElement, mTime, col.mFieldID, obj);
    }

    #region Update Methods
    
    public void RemoveElement(RMCElement element)
    {
      if (mRows.Contains(element))
      {
        mRows.Remove(element);
        UpdateColumns();
      }
    }

    /// <summary>
    /// Columns not registered in mColumns are ignored.
    /// </summary>
    public void UpdateColumn(Column col)
    {
      if (!mColumns.Contains(col.mFieldID))
        return;

      ComputeColumnExists(col);
      ComputeColumnIsHomogeneous(col);
      ComputeColumnIsLocked(col);
      ComputeColumnRowCount(col);
    }

    public void UpdateColumns()
    {
      foreach (Column col in pColumns.Values)
      {
        UpdateColumn(col);
      }
    }

    public void UpdateRow(Row row)
    {
      // Both filters are taken at the same time offset.
      row.mFilter = mTimeline.GetRightsFilter(row.mElement, mTime);
      if (mTimeline.pParentTimeline != null)
        row.mParentFilter = mTimeline.pParentTimeline.GetRightsFilter(row.mElement, mTime);
      else
        row.mParentFilter = null;
    }

    public void UpdateRows()
    {
      foreach (Row row in mRows.Values)
      {
        UpdateRow(row);
      }
    }

    #endregion

    #region iRightsSchema Members

    public RightsSchemaID pRightsSchemaID
    {
      get { return mRightsSchemaID; }
      set { mRightsSchemaID = value; }
    }

    public System.Collections.ICollection pFieldIDs
    {
      get { return mColumns.Keys; }
    }

    public System.Collections.ICollection pFieldValues
    {
      get { return mColumns.Values; }
    }

    /// <summary>
    /// Creates the column once; a repeated call leaves the existing column and its cache unchanged.
    /// </summary>
    public void AffirmField(ZalraRio.RightsFieldID fieldID, eRightsTreeRelativePos relativePosition)
    {
      if (!mColumns.Contains(fieldID))
      {
        mColumns.Add(fieldID, new Column(fieldID));
      }
    }

    public bool ContainsField(ZalraRio.RightsFieldID fieldID)
    {
      return mColumns.Contains(fieldID);
    }

    #endregion
  }
}
