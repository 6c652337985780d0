/*
 * Builds a named tree of elements that live in an RMContainer, plus a rights-group node type that
 * carries a rights timeline and pushes rights-filter and field operations down through its child
 * groups. Each element keeps a parent link and a linked list of children. ChangeParent is the one
 * place that keeps both sides in step, and it also registers a new element with its parent's
 * container. Rights groups change their recipient children and then have the container's author
 * rebuild group membership and refresh the name-match list. Both types serialize their full state,
 * including parent, children and container, under a type name taken from pSerialName.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO
{
	/// <summary>
	/// Base for every tree node: enumerating an element yields its direct children, and subclasses
	/// choose the serial type name and the rights schema.
	/// </summary>
	[Serializable]
	public abstract class RMCElement : iSerial, System.Collections.IEnumerable
	{
		public RMCElement()
			:	base()
		{
		}

		/// <summary>
		/// Binds a new element to a container once. It asserts that no container is set yet, copies
		/// the container's ID and author, and takes a unique element ID from the container as
		/// mIndex, which GetHashCode later uses. The container argument is dereferenced, so it must
		/// not be null.
		/// </summary>
		public void SetContainer(RMContainer container)
		{
			ErrEnum.Assert(mContainer == null);
			
			mContainerID	= container.pContainerID;
			mContainer		= container;
			mAuthor			= container.pAuthor;
			mIndex			= container.GetUniqueElementID();
		}

		public abstract string pSerialName	{get;}

		public virtual RightsProfileMask pRightsProfileMask
		{
			get
			{
				return null;
			}
		}

		public virtual RightsSchemaID	pRightsSchemaID
		{
			get
			{
				return RightsSchemaID.UNKNOWN;
			}
		}

		public bool	pHasRights
		{
			get
			{
				// True only when a subclass overrides pRightsSchemaID, because the base returns
				// UNKNOWN and plain elements report no rights.
				return (pRightsSchemaID != RightsSchemaID.UNKNOWN);
			}
		}

		public RMContainer		pContainer
		{
			get
			{
				return mContainer;
			}
			set
			{
				mContainer	= value;
			}
		}

		public RMCAuthor		pAuthor
		{
			get
			{
				return mAuthor;
			}
			set
			{
				mAuthor	= value;
			}
		}

		public virtual string pName
		{
			get
			{
				return mName;
			}
			set
			{
				mName	= value;
			}
		}

		protected string					mName		= string.Empty;
		private LinkedList					mChildren	= new LinkedList();

		public System.Collections.IEnumerable	pChildren
		{
			get
			{
				return mChildren;
			}
		}

		public RMCElement	pParent
		{
			get
			{
				return mParent;
			}
		}

		/// <summary>
		/// Every exception from ChangeParent is passed on to the caller. A null child or a failed
		/// attach therefore gives the caller an error.
		/// </summary>
		public void AddChild(RMCElement child)
		{
			child.ChangeParent(this);
		}

		public void ChangeName(string name)
		{
			mName	= name;
		}

		/// <summary>
		/// Moves this element under a new parent, or detaches it when parent is null. Re-parenting
		/// to the current parent does nothing.
		/// </summary>
		public void ChangeParent(RMCElement parent)
		{
			if (pParent == parent)
				return;

			// Unlinks from the old parent's child list first, so the element never sits in two
			// child lists at once.
			if (pParent != null && pParent.mChildren.Contains(this))
				pParent.mChildren.Remove(this);

			// Detaching clears only the parent link; the container, author and index stay as they
			// were.
			if (parent == null)
			{
				mParent	= null;
				return;
			}

			parent.mChildren.Add(this);
			mParent	= parent;

			// An element with no container yet joins the parent's container here. One that already
			// has a container must already share the parent's.
			if (mContainer == null)
				parent.mContainer.AddElement(this);
			else
				ErrEnum.Assert(mContainer == parent.mContainer);
			
			// Whichever branch ran, parent and child must end in the same container, or a
			// data-integrity error is reported.
			ErrEnum.Assert(mContainer == parent.mContainer, ErrEnum.eType.DATA_INTEGRITY_ERROR);
		}

		/// <summary>
		/// Counts this node plus all its descendants. For example, a node with two children, one of
		/// which has a child of its own, gives 1 + 1 + (1 + 1) = 4.
		/// </summary>
		public int CountSubNodes()
		{
			int count	= 1;

			foreach (RMCElement child in mChildren)
				count	+= child.CountSubNodes();

			return count;
		}

		public RightsFilter CreateRightsFilter(eRightsTreeRelativePos	relativePosition)
		{
			ErrEnum.Assert(pHasRights);
			return new RightsFilter(pRightsSchemaID, relativePosition);
		}

		public override bool Equals(object obj)
		{
			return base.Equals (obj);
		}

		/// <summary>
		/// Searches only direct children, in list order, with a case-sensitive string.Compare, and
		/// returns the first match or null.
		/// </summary>
		public RMCElement FindChildByName(string name)
		{
			foreach (RMCElement child in mChildren)
				if (string.Compare(child.pName, name) == 0)
					return child;

			return null;
		}

		/// <summary>
		/// Gives where this element stands relative to the argument. ANCESTOR means this is above
		/// the element, CHILD means the element is above this, and EXTERNAL covers siblings and
		/// unrelated branches.
		/// </summary>
		public eRightsTreeRelativePos	FindRelativePosition(RMCElement element)
		{
			if (this == element)
				return eRightsTreeRelativePos.SELF;

			if (IsAncestor(element))
				return eRightsTreeRelativePos.ANCESTOR;

			if (element.IsAncestor(this))
				return eRightsTreeRelativePos.CHILD;

			return eRightsTreeRelativePos.EXTERNAL;
		}

		/// <summary>
		/// Combines the positions against each node in the list, keeps the one with the highest
		/// enum value and stops at the first ANCESTOR. An empty list gives EXTERNAL.
		/// </summary>
		public eRightsTreeRelativePos	FindRelativePosition(System.Collections.IEnumerable nodeList)
		{
			eRightsTreeRelativePos	finalRelativePosition	= eRightsTreeRelativePos.EXTERNAL;

			foreach (RMCElement node in nodeList)
			{
				eRightsTreeRelativePos	curRelativePosition	= this.FindRelativePosition(node);

				if (curRelativePosition > finalRelativePosition)
					finalRelativePosition	= curRelativePosition;

				if (curRelativePosition == eRightsTreeRelativePos.ANCESTOR)
					return curRelativePosition;
			}

			return finalRelativePosition;
		}

		public virtual long GetDataSectionSize()
		{
			return (long) 0;
		}

		/// <summary>
		/// The hash comes from the container-assigned index, while Equals keeps base reference
		/// equality.
		/// </summary>
		public override int GetHashCode()
		{
			return mIndex.GetHashCode();
		}

		/// <summary>
		/// Walks up the argument's parent chain looking for this element, so the cost grows with
		/// the argument's depth. An element is never its own ancestor.
		/// </summary>
		public bool	IsAncestor(RMCElement element)
		{
			if (this == element)
				return false;

			for (RMCElement parent = element.pParent; parent != null; parent = parent.pParent)
			{
				if (this == parent)
					return true;
			}

			return false;
		}

		public bool	IsContainerElement(RMContainer container)
		{
			return mContainer == container;
		}

		public virtual void OnRemoveOtherElement(RMCElement element)
		{
		}

		public virtual void OnRemoveThisElement()
		{
		}

		/// <summary>
		/// Writes one line per node in pre-order, two more spaces per level: the root at indent 0,
		/// its children at 2 and grandchildren at 4.
		/// </summary>
		public void PrintDebugInfo(TextWriter textWriter, int indent)
		{
			for (int ind = 0; ind < indent; ++ind)
				textWriter.Write(" ");

			textWriter.WriteLine("{0}", pName);

			foreach (RMCElement child in mChildren)
				child.PrintDebugInfo(textWriter, indent + 2);
		}

		public virtual void WriteFileDataSection(Stream inStream, Stream outStream)
		{
		}

		protected int				mIndex;
		//	reconstructed at deserialization
		
		protected int				mContainerID;
		protected RMContainer		mContainer;
		protected RMCAuthor			mAuthor;
		
		private RMCElement			mParent;

		#region Serialization

		/// <summary>
		/// Restores the fields that GetObjectData writes, under the same keys. Subclass
		/// deserialization constructors chain to this one.
		/// </summary>
		protected RMCElement(SerializationInfo	serializationInfo,
							 StreamingContext	streamingContext)
		{
			mContainerID				= serializationInfo.GetInt32("ContainerID");

			mName						= serializationInfo.GetString("Name");
			mIndex						= serializationInfo.GetInt32("Index");

			mAuthor						= (RMCAuthor)		serializationInfo.GetValue("Author", typeof(RMCAuthor));
			mContainer					= (RMContainer)		serializationInfo.GetValue("Container", typeof(RMContainer));
			mParent						= (RMCElement)		serializationInfo.GetValue("Parent", typeof(RMCElement));
			mChildren					= (LinkedList)		serializationInfo.GetValue("Children", typeof(LinkedList));
		}

		/// <summary>
		/// Sets FullTypeName from pSerialName so each subclass decides the stored type name. It
		/// then writes the common fields, including the parent, children and container references,
		/// so those objects are serialized along with the element.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo		serializationInfo,
										  StreamingContext		streamingContext)
		{
			serializationInfo.FullTypeName	= this.pSerialName;

			serializationInfo.AddValue("ContainerID",	mContainerID);
			serializationInfo.AddValue("Name",			mName);
			serializationInfo.AddValue("Index",			mIndex);
			serializationInfo.AddValue("Author",		mAuthor);
			serializationInfo.AddValue("Container",		mContainer);
			serializationInfo.AddValue("Parent",		mParent);
			serializationInfo.AddValue("Children",		mChildren);
		}

		#endregion Serialization

		#region		IEnumerable Members

		/// <summary>
		/// Enumerating an element walks its direct children, which the subclass loops written as
		/// foreach over this depend on.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return mChildren.GetEnumerator();
		}

		#endregion
	}

	/// <summary>
	/// A rights group in the tree. Its children are recipient nodes and sub-groups, and its
	/// timeline of time markers is where rights filters are looked up per element and time.
	/// </summary>
	[Serializable]
	public class RMCRightsGroupNode : RMCElement
	{
		private RightsTimeline	mRightsTimeline;

		public RightsTimeline	pRightsTimeline
		{
			get
			{
				return mRightsTimeline;
			}
		}

		public System.Collections.ICollection	pTimeMarkers
		{
			get
			{
				return mRightsTimeline.pTimeMarkers;
			}
		}

		/// <summary>
		/// Creates a recipient node and attaches it through the node overload, so the same
		/// membership rebuild follows.
		/// </summary>
		public RMCRecipientNode	AddRecipient(string name, bool isBCC)
		{
			RMCRecipientNode	child	= new RMCRecipientNode(name, isBCC);
			return AddRecipient(child);
		}

		/// <summary>
		/// Group membership and the author name-match list are rebuilt after every successful
		/// add. mContainer must be set.
		/// </summary>
		public RMCRecipientNode	AddRecipient(RMCRecipientNode node)
		{
			this.AddChild(node);
			mContainer.pAuthor.RebuildGroupMembership();
			mContainer.RefreshAuthorNameMatchList();
			return node;
		}

		/// <summary>
		/// Makes sure this group and every descendant group hold rights filters for the element.
		/// Elements without rights are skipped.
		/// </summary>
		public void			AffirmRightsFilters(RMCElement	element)
		{
			if (!element.pHasRights)
				return;

			// Without an author, the element is treated as sitting below this group. With one, the
			// author must be the container's, and the position comes from comparing this group
			// with the author's rights-group list.
			eRightsTreeRelativePos	relativePosition	= eRightsTreeRelativePos.CHILD;

			if (element.pAuthor != null)
			{
				ErrEnum.Assert(pContainer.pAuthor == element.pAuthor);
				relativePosition	= this.FindRelativePosition(element.pAuthor.pRightsGroupList);
			}
				
			mRightsTimeline.AffirmRightsFilters(element, relativePosition);

			// propagate this command down to every child within the document tree.

			foreach (RMCElement child in this)
			{
				// Each child group recomputes its own position through this overload, unlike the
				// two-argument overload, which passes one position down unchanged.
				RMCRightsGroupNode	node	= child as RMCRightsGroupNode;

				if (node != null)
					node.AffirmRightsFilters(element);
			}
		}

		/// <summary>
		/// Same propagation, but the position the caller fixes is used for the whole subtree.
		/// </summary>
		public void			AffirmRightsFilters(RMCElement element, eRightsTreeRelativePos relativePosition)
		{
			// propagate this command down to every child within the document tree.
			
			if (!element.pHasRights)
				return;

			mRightsTimeline.AffirmRightsFilters(element, relativePosition);

			foreach (RMCElement child in this)
			{
				RMCRightsGroupNode	node	= child as RMCRightsGroupNode;

				if (node != null)
					node.AffirmRightsFilters(element, relativePosition);
			}
		}

		/// <summary>
		/// Returns the direct child group with this name, or creates one whose timeline covers the
		/// container's element list and attaches it. Nested groups are not searched.
		/// </summary>
		public RMCRightsGroupNode	AffirmRightsGroup(string groupName)
		{
			RMCRightsGroupNode	child	= FindRightsGroup(groupName, false);

			if (child != null)
				return child;

			child	= new RMCRightsGroupNode(mContainer.pRMCElements);
			child.ChangeName(groupName);
			AddChild(child);
		
			return child;
		}

		public RightsTimeline.TimeMarker	AffirmTimeMarker(System.TimeSpan timeSpan)
		{
			ErrEnum.Assert(mRightsTimeline != null);
			return pRightsTimeline.AffirmTimeMarker(mContainer.pRMCElements, timeSpan);
		}

		/// <summary>
		/// Computes the field in this group's filter for the element at the given time, then in
		/// each child group. If this filter lacks the field, descendants are not visited either.
		/// </summary>
		public void				ComputeFieldValue(	RMCElement			element,
													System.TimeSpan		timeSpan,
													RightsFieldID		fieldID,
													object				obj)
		{
			// retrieve the correct rights filter...
			RightsFilter	taceoFilter	= this.GetRightsFilter(element, timeSpan);
			ErrEnum.Assert(taceoFilter != null);

			if (!taceoFilter.ContainsField(fieldID))
				return;

			taceoFilter.ComputeFieldValue(fieldID, obj);

			// propagate this command down to every child within the document tree.
			foreach (RMCElement child in this)
			{
				if (child is RMCRightsGroupNode)
					((RMCRightsGroupNode) child).ComputeFieldValue(element, timeSpan, fieldID, obj);
			}
		}

		/// <summary>
		/// Checks direct children only, with a case-sensitive comparison.
		/// </summary>
		public bool	ContainsRecipient(string name)
		{
			foreach (RMCElement child in this)
			{
				if (child is RMCRecipientNode && string.Compare(child.pName, name) == 0)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Collects lowercased recipient names from this group and all nested groups, depth-first,
		/// adding each name once.
		/// </summary>
		public void EnumerateRecipientsByName(System.Collections.IList	recipientList)
		{
			foreach (RMCElement child in this)
			{
				if (child is RMCRecipientNode)
				{
					if (!recipientList.Contains(child.pName.ToLower()))
						recipientList.Add(child.pName.ToLower());
				}
				else if (child is RMCRightsGroupNode)
				{
					RMCRightsGroupNode	childGroup	= (RMCRightsGroupNode) child;
					childGroup.EnumerateRecipientsByName(recipientList);
				}
			}
		}

		/// <summary>
		/// A recipient is added only when its name equals some entry of matchList ignoring case,
		/// and the stored name is lowercased.
		/// </summary>
		public void EnumerateRecipientsByNameMatch(	System.Collections.IList	recipientList,
													System.Collections.IList	matchList)
		{
			foreach (RMCElement child in this)
			{
				if (child is RMCRecipientNode)
				{
					foreach (string match in matchList)
					{
						if (string.Compare(match.ToLower(), child.pName.ToLower()) == 0 && !recipientList.Contains(child.pName.ToLower()))
							recipientList.Add(child.pName.ToLower());
					}
				}
				else if (child is RMCRightsGroupNode)
				{
					RMCRightsGroupNode	childGroup	= (RMCRightsGroupNode) child;
					childGroup.EnumerateRecipientsByNameMatch(recipientList, matchList);
				}
			}
		}

		public RMCRightsGroupNode	FindRightsGroup(string groupName)
		{
			return FindRightsGroup(groupName, false);
		}

		/// <summary>
		/// Depth-first search in which each child group's name is checked before descending into
		/// it, so the first match in pre-order wins. With recursive set to false, only direct
		/// children are checked.
		/// </summary>
		public RMCRightsGroupNode	FindRightsGroup(string groupName, bool recursive)
		{
			foreach (RMCElement child in this)
			{
				if (child is RMCRightsGroupNode)
				{
					if (string.Compare(child.pName, groupName) == 0)
						return (RMCRightsGroupNode) child;

					if (recursive)
					{
						RMCRightsGroupNode	theNode	= (RMCRightsGroupNode) child;
						theNode	= theNode.FindRightsGroup(groupName, true);

						if (theNode != null)
							return theNode;
					}
				}
			}

			return null;
		}

		public RightsTimeline.TimeMarker	FindTimeMarker(System.TimeSpan timeSpan)
		{
			return pRightsTimeline.FindCurrentTimeMarker(timeSpan);
		}

		public RightsTimeline.TimeMarker	FindSpecificTimeMarker(System.TimeSpan timeSpan)
		{
			return pRightsTimeline.FindSpecificTimeMarker(timeSpan);
		}

		public RightsTimeline.TimeMarker	GetFinalTimeMarker()
		{
			return pRightsTimeline.GetFinalTimeMarker();
		}

		public RightsTimeline.TimeMarker	GetFirstTimeMarker()
		{
			return pRightsTimeline.GetFirstTimeMarker();
		}

		public RightsTimeline.TimeMarker	GetSpecificTimeMarker(System.TimeSpan target)
		{
			return pRightsTimeline.FindSpecificTimeMarker(target);
		}

		/// <summary>
		/// Returns the direct recipient children in list order, or an empty array when there are
		/// none.
		/// </summary>
		public RMCRecipientNode[]	GetRecipients()
		{
			System.Collections.ArrayList	recipientList	= new System.Collections.ArrayList();

			foreach (RMCElement child in this)
			{
				if (child is RMCRecipientNode)
					recipientList.Add(child);
			}

			return (RMCRecipientNode[]) recipientList.ToArray(typeof(RMCRecipientNode));
		}

		/// <summary>
		/// A null element gives null. The field methods assert that the filter they get is
		/// non-null.
		/// </summary>
		public RightsFilter	GetRightsFilter(RMCElement element, System.TimeSpan timeSpan)
		{
			if (element == null)
				return null;

			return mRightsTimeline.GetRightsFilter(element, timeSpan);
		}

		public void			GetTimeMarkersInRange(System.TimeSpan min, System.TimeSpan max, System.Collections.IList list)
		{
			mRightsTimeline.GetTimeMarkersInRange(min, max, list);
		}

		/// <summary>
		/// For example, one marker gives false and two give true.
		/// </summary>
		public bool			HasTimedRights()
		{
			return mRightsTimeline.pTimeMarkers.Count > 1;
		}

		public void			OffsetTimeMarker(RightsTimeline.TimeMarker	timeMarker,
											 System.TimeSpan			timeSpan)
		{
			pRightsTimeline.OffsetTimeMarker(timeMarker, timeSpan);
		}

		/// <summary>
		/// While still in a container, asserts that this group is not the container's rights
		/// partition and tells the author to drop the group.
		/// </summary>
		public override void OnRemoveThisElement()
		{
			if (pContainer != null)
			{
				ErrEnum.Assert(pContainer.pPartitions.pRights != this);
				pContainer.pAuthor.RemoveGroup(this);
			}
		}

		/// <summary>
		/// Asserts that the element is a recipient, removes it through the container rather than
		/// through the child list, then rebuilds membership and the name-match list.
		/// </summary>
		public void	RemoveRecipient(RMCElement element)
		{
			RMCRecipientNode	recipient	= element as RMCRecipientNode;
			ErrEnum.Assert(recipient != null);

			mContainer.RemoveElement(element);
			mContainer.pAuthor.RebuildGroupMembership();
			mContainer.RefreshAuthorNameMatchList();
		}
		
		/// <summary>
		/// Post-order: child groups drop the element's filters before this group's timeline does.
		/// </summary>
		public void	RemoveRightsFilters(RMCElement element)
		{
			foreach (RMCElement child in this)
			{
				RMCRightsGroupNode	node	= child as RMCRightsGroupNode;

				if (node != null)
					node.RemoveRightsFilters(element);
			}

			mRightsTimeline.RemoveRightsFilters(element);
		}
		
		public void	RemoveTimeMarker(RightsTimeline.TimeMarker timeMarker)
		{
			pRightsTimeline.RemoveTimeMarker(timeMarker);
		}

		/// <summary>
		/// Leaves the timeline null. AffirmTimeMarker asserts that one exists before using it.
		/// </summary>
		public RMCRightsGroupNode()
		{
		}

		/// <summary>
		/// Creates a timeline bound to this node and the given element list.
		/// </summary>
		public RMCRightsGroupNode(System.Collections.IList elementList)
		{
			mRightsTimeline		= new RightsTimeline(this, elementList);
		}

		/// <summary>
		/// Sets the field at every time marker of this group, for every element with rights in the
		/// container. For example, three markers and two such elements give six per-element calls.
		/// </summary>
		public void		SetFieldValue(RightsFieldID fieldID, object obj)
		{
			foreach (RightsTimeline.TimeMarker timeMarker in mRightsTimeline.pTimeMarkers)
				this.SetFieldValue(timeMarker.pTime, fieldID, obj);
		}

		public void		SetFieldValue(	System.TimeSpan		timeSpan,
										RightsFieldID	fieldID,
										object			obj)
		{
			foreach (RMCElement element in mContainer)
			{
				if (element.pHasRights)
					this.SetFieldValue(element, timeSpan, fieldID, obj);
			}
		}

		/// <summary>
		/// Sets the field only in this group's filter. Child groups receive the value through
		/// ComputeFieldValue, not SetFieldValue.
		/// </summary>
		public void	SetFieldValue(	RMCElement element,
									System.TimeSpan	timeSpan,
									RightsFieldID	fieldID,
									object			obj)
		{
			ErrEnum.Assert(element.pHasRights);

			RightsFilter	taceoFilter	= this.GetRightsFilter(element, timeSpan);
			ErrEnum.Assert(taceoFilter != null);

			// A filter without this field ends the call before any child group is visited.
			if (!taceoFilter.ContainsField(fieldID))
				return;

			taceoFilter.SetFieldValue(fieldID, obj);

			// propagate this command down to every child within the document tree.
			foreach (RMCElement child in this)
			{
				if (child is RMCRightsGroupNode)
					((RMCRightsGroupNode) child).ComputeFieldValue(element, timeSpan, fieldID, obj);
			}
		}

		/// <summary>
		/// Replaces all direct recipients. The current ones are removed through the container, the
		/// new ones are attached in order, and null only clears. Membership is rebuilt once at the
		/// end rather than once per recipient.
		/// </summary>
		public void	SetRecipients(RMCRecipientNode[] recipients)
		{
			RMCRecipientNode[]	toBeRemoved		= GetRecipients();
			if (toBeRemoved != null)
			{
				foreach (RMCRecipientNode recipient in toBeRemoved)
					mContainer.RemoveElement(recipient);
			}

			if (recipients != null)
			{
				foreach (RMCRecipientNode recipient in recipients)
					AddChild(recipient);
			}

			pContainer.pAuthor.RebuildGroupMembership();
			pContainer.RefreshAuthorNameMatchList();
		}

		/// <summary>
		/// Gathers the names of the direct child groups and passes them, with the wanted name, to
		/// NameMoTron.SuggestUniqueName.
		/// </summary>
		public string	SuggestUniqueChildRightsGroup(string name)
		{
			System.Collections.ArrayList	nameList	= new System.Collections.ArrayList();

			foreach (RMCElement child in this)
			{
				if (child is RMCRightsGroupNode)
					nameList.Add(child.pName);
			}

			return NameMoTron.SuggestUniqueName(name, nameList);
		}

		public override string pSerialName
		{
			get
			{
				return "TELVILIO.RMCRightsGroupNode";
			}
		}

		public override RightsSchemaID	pRightsSchemaID
		{
			get
			{
				return RightsSchemaID.RIGHTS_GROUP;
			}
		}

		#region Serialization

		/// <summary>
		/// The base fields are restored first, then the timeline stored under the Timeline key.
		/// </summary>
		protected RMCRightsGroupNode(	SerializationInfo	serializationInfo,
										StreamingContext	streamingContext)
		:	base(serializationInfo, streamingContext)
		{
			mRightsTimeline				= (RightsTimeline)	serializationInfo.GetValue("Timeline", typeof(RightsTimeline));
		}

		public override void GetObjectData(SerializationInfo	serializationInfo,
										   StreamingContext		streamingContext)
		{
			base.GetObjectData (serializationInfo,streamingContext);
			serializationInfo.FullTypeName	= pSerialName;

			serializationInfo.AddValue("Timeline",		this.pRightsTimeline);
		}

		#endregion Serialization

		public override string ToString()
		{
			return mName;
		}
	}
}
