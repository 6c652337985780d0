using System;
using System.Collections;
using System.Collections.Specialized;
using ZalraRio;

namespace TELVILIO {

/// <summary>
/// Manages rights compositors, and coordinates their attachment to the container being edited, and elements being changed.
/// Compositors are attached to the current container to provide a collective UI view of a non-trivial rights selection.
/// </summary>
// NOTE: The RightsEditor is very special purpose.  It won't empty or discard objects not in the container.  The UI container
// for unselected objects and the tree view open/closed contained within are scoped such that they are globally preserved across container
// changed through instances of the RightsEditor.  This makes it special purpose and effectively a container for user edit state.

public class RightsEditor
{
	protected RMContainer mContainer;				// we track this information in order to write it back upon changes
	public RMContainer pContainer 
	{ 
		get 
		{ 
			return mContainer;
		}
		set 
		{
			SelectContainer(value);
		}
	} // pContainer

	/// <summary>
	/// Public and written to directly, bypassing the propagation that SelectRightsGroup does.
	/// </summary>
	public RMCRightsGroupNode mRightsGroup;

	protected IDictionary mRightsCompositors = new HybridDictionary();
	public IDictionary pRightsCompositors { get { return mRightsCompositors; } }

	public TimeSpan mTime = TimeSpan.Zero;

	public RightsEditor()
	{
	} // RightsEditor

	public RightsEditor(RMContainer container)
	{
		SelectContainer(container);
	} // RightsEditor

	/// <summary>
	/// Create or return proper rights compositor to hold rights for this element.
	/// Factory method for all compositors.
	/// </summary>
	private RightsCompositor AffirmRightsCompositor(RightsSchemaID schemaID)
	{

		// A new compositor is brought to the editor's current group and time so it matches
		// compositors created earlier.
		if (!mRightsCompositors.Contains(schemaID))
		{
			RightsCompositor retVal = new RightsCompositor();
			mRightsCompositors.Add(schemaID, retVal);
			RightsSchemaMgr.pSingle.InitRightsSchema(retVal, schemaID, eRightsTreeRelativePos.ANCESTOR);

			retVal.ChangeRightsGroup(mRightsGroup);
			retVal.ChangeTime(mTime);
			return retVal;
		}
		return (RightsCompositor)mRightsCompositors[schemaID];
   	} // AffirmRightsCompositor	

	/// <summary>
	/// Clears out the current selected element compositors without destroying their UI state.
	/// </summary>
	public void Clear()
	{
		// Keeps the compositors and their UI state and empties only their element selections.
		foreach (RightsCompositor compositor in mRightsCompositors.Values)
		{
			compositor.Clear();
		}
	} // Clear

	/// <summary>
	/// Detach a rights element.
	/// </summary>
	public void DeselectElement(RMCElement element)
	{
		// An UNKNOWN-schema element was ignored by SelectElement, so there is nothing to detach.
		if (element.pRightsSchemaID == RightsSchemaID.UNKNOWN)
		{
			return;
		}
		RightsCompositor compositor = GetRightsCompositor(element.pRightsSchemaID);
		compositor.RemoveElement(element);
    } // DeselectElement

	/// <summary>
	/// Return Attached compositpr or null.
	/// </summary>
	private RightsCompositor FindRightsCompositor(RightsSchemaID schemaID)
	{
		if (!mRightsCompositors.Contains(schemaID))
		{
			return null;
		}			
		return mRightsCompositors[schemaID] as RightsCompositor;
	} // FindRightsCompositor


	/// <summary>
	/// Return Affirmed compositpr or bomb.
	/// </summary>
	public RightsCompositor GetRightsCompositor(RightsSchemaID schemaID)
	{
		// Only schemas already affirmed are allowed; SelectContainer affirms the five standard
		// ones.
		ErrEnum.Assert(mRightsCompositors.Contains(schemaID));
		return (RightsCompositor)mRightsCompositors[schemaID];
	} // GetRightsCompositor
	
	public bool IsLegalFieldValue(RightsCompositor.Row row, RightsCompositor.Column column, object obj)
	{
		// Compositorers sort relative legality from direct legality and ancestor effect.
		RightsCompositor compositor = GetRightsCompositor(row.mElement.pRightsSchemaID);
		return compositor.IsLegalFieldValue(row, column, obj);
	} // IsLegalFieldValue
	
	/// <summary>
	/// Refresh data where we can do so safely (with a valid container and rights group).
	/// </summary>
	public void Refresh()
	{
		// Skipped while no rights group has been selected.
		if (mRightsGroup != null) 
		{
			foreach (RightsCompositor compositor in mRightsCompositors.Values) 
			{
				compositor.ChangeRightsGroup(mRightsGroup);
				compositor.ChangeTime(mTime);
			} 
		}
	} // Refresh

	public void SetFieldValue(RightsCompositor compositor, RightsCompositor.Column col, object obj)
	{
		compositor.SetFieldValue(col, obj);
	} // SetFieldValue

	/// <summary>
	/// One stop shop for fieldvalue setting.
	/// Adjusts all compositors and all related UI concurrently.
	/// </summary>
	public void SetFieldValue(RightsCompositor.Row row, RightsCompositor.Column col, object obj)
	{
		RightsCompositor compositor = AffirmRightsCompositor(row.mElement.pRightsSchemaID);
		// NOTE: row "pertains" to this compositor.  Legality is sorted within the compositor.
		compositor.SetFieldValue(row, col, obj);
	} // SetFieldValue

	/// <summary>
	/// One stop shop for fieldvalue setting.
	/// Adjusts all compositors and all related UI concurrently.
	/// </summary>
	public void SetFieldValue(RightsCompositor.RowCol rowCol, object obj)
	{
		ErrEnum.Assert(rowCol.pCol!= null);

		if (rowCol.pRow == null)
		{
			SetFieldValue(rowCol.pCompositor, rowCol.pCol, obj);
		}
		else
		{
			// NOTE: we assume row and col are rights objects of a correct type.  Use SetFieldValue() for untyped operation.
			SetFieldValue(rowCol.pRow, rowCol.pCol, obj);
		}
	} // SetFieldValue

	public void SelectContainer(RMContainer container)
	{
		// The container must not be null; its rights partition becomes the active rights group.
		mContainer = container;

		// This creates a full container RS proxy on behalf of the RightsEditor.
		SelectRightsGroup(container.pPartitions.pRights);
		SelectTimeSpan(TimeSpan.Zero);

		AffirmRightsCompositor(RightsSchemaID.FILE);
		AffirmRightsCompositor(RightsSchemaID.FOLDER);
		AffirmRightsCompositor(RightsSchemaID.RIGHTS_GROUP);
		AffirmRightsCompositor(RightsSchemaID.SIGLINE);
		AffirmRightsCompositor(RightsSchemaID.RMC);
	} // SelectContainer

	/// <summary>
	/// Append a rights element.
	/// </summary>
	public void SelectElement(RMCElement element)
	{
		// Elements with the UNKNOWN schema are left out of rights editing entirely.
		if (element.pRightsSchemaID == RightsSchemaID.UNKNOWN)
        {
            // this element has specified no schema, so we ignore it for rights editing
            return;
        }

		RightsCompositor compositor = AffirmRightsCompositor(element.pRightsSchemaID);
		ErrEnum.Assert(compositor != null);
		compositor.AddElement(element);
	} // SelectElement

	public void SelectRightsGroup(RMCRightsGroupNode rightsGroup)
	{
		// Only if it changed
		if (rightsGroup != mRightsGroup) 
		{

			// we always track at least the lastest user rights group.
			mRightsGroup = rightsGroup;
		
			foreach (RightsCompositor compositor in mRightsCompositors.Values)
			{				
				// we work off of the top level rights set object here
				compositor.ChangeRightsGroup(rightsGroup);
			} 
		}
	} // SelectRightsGroup
	
	public void SelectTimeSpan(TimeSpan time)
	{
		// Make sure we do change something
		if (time != mTime)
		{
			mTime = time;

			// editor wide propagation
			foreach (RightsCompositor compositor in mRightsCompositors.Values)
			{				
				compositor.ChangeTime(time);
			}
			// Refresh pushes the time again along with the group, so each compositor gets it
			// twice.
			Refresh();
		}	
	} // SelectTimeSpan
} // RightsEditor

} // end namespace
