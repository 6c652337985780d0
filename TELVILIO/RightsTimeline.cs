using System;
using System.Collections;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// A RightsTimeline is used to make security policy transitions over
	/// object parts, such as video segments.  It is semi-similar to a digital
	/// video timeline.  A RightsTimeline consists of a number of TimeMarkers,
	/// the basic unit of transition information.
	/// </summary>
	/// 
	[Serializable]
	public class RightsTimeline : iSerial, ISerializable, IEnumerable
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public RightsTimeline()
		{
		}
	
		/// <summary>
		/// The collection of time markers, which mark the temporal transitions.
		/// </summary>
		public ICollection pTimeMarkers
		{
			get
			{
				return mTimeMarkers;
			}
		}

		/// <summary>
		/// Markers are not kept sorted by time, so every lookup below scans the whole list rather
		/// than stopping early.
		/// </summary>
		protected IList mTimeMarkers = new LinkedList();

		/// <summary>
		/// The RMC group policy object that owns this timeline.
		/// </summary>
		public RMCRightsGroupNode pRightsGroup
		{
			get
			{
				return mRightsGroup;
			}
		}

		/// <summary>
		/// Constructs a timeline with an initial time marker at time zero.
		/// </summary>
		/// <param name="rightsGroup">The parent RMC group policy object</param>
		/// <param name="elementList">
		/// The list of RMCElement instances that comprise the element hierarchy.</param>
		public RightsTimeline(RMCRightsGroupNode rightsGroup, IList elementList)
		{
			mRightsGroup = rightsGroup;
			// Every timeline starts with a marker at zero. FindCurrentTimeMarker and
			// GetFirstTimeMarker depend on it, since any clamped time then has a marker at or
			// before it.
			AffirmTimeMarker(elementList, TimeSpan.Zero);
		}

		/// <summary>
		/// Affirms a time marker at the specified time, creating it if needed.
		/// </summary>
		/// <param name="elementList"></param>
		/// <param name="timeSpan"></param>
		/// <returns></returns>
		public TimeMarker AffirmTimeMarker(IList elementList, TimeSpan timeSpan)
		{
			if (timeSpan < TimeSpan.Zero)
			{
				timeSpan = TimeSpan.Zero;
			}

			// An existing marker at this time is returned as is and elementList is ignored, so two
			// markers never share a time.
			TimeMarker timeMarker = FindSpecificTimeMarker(timeSpan);
			if (timeMarker != null)
			{
				return timeMarker;
			}

			timeMarker = new TimeMarker(this, timeSpan, elementList);
			mTimeMarkers.Add(timeMarker);		

			// Splices the new marker between its neighbours. For markers at 0 and 10 min, adding 5
			// min sets 0.next=5, 5.prev=0, 5.next=10 and 10.prev=5.
			GetPreviousMarker(timeMarker);
			GetNextMarker(timeMarker);

			return timeMarker;
		}

		/// <summary>
		/// Affirms the effective ECC for a particular RMCElement.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="relativePosition"></param>
		public void AffirmRightsFilters(RMCElement element, eRightsTreeRelativePos relativePosition)
		{
			foreach (TimeMarker timeMarker in this)
			{
				timeMarker.AffirmRightsFilter(element, relativePosition);
			}
		}

		/// <summary>
		/// Does this timeline possess a TimeMarker at the specified timestate?
		/// </summary>
		/// <param name="timeSpan">The timestep</param>
		/// <returns>True iff the specified time step is contained within this timeline</returns>
		public bool ContainsSample(TimeSpan timeSpan)
		{
			TimeMarker timeMarker = FindSpecificTimeMarker(timeSpan);
			return (timeMarker != null);
		}

		/// <summary>
		/// Get the current time marker for the given timeSpan.
		/// That is, get the last TimeMarker that is not greater
		/// than the specified time span.
		/// </summary>
		/// <param name="timeSpan"></param>
		/// <returns></returns>
		public TimeMarker FindCurrentTimeMarker(TimeSpan timeSpan)
		{
			if (timeSpan < TimeSpan.Zero)
			{
				timeSpan = TimeSpan.Zero;
			}

			if (mTimeMarkers.Count == 0)
			{
				return null;
			}

			TimeMarker timeMarker = null;

			// Returns early on an exact match. Otherwise it keeps the latest marker not after
			// timeSpan, so with markers at 0, 5 and 10 min, 7 min gives the 5 min marker.
			foreach (TimeMarker tm in this)
			{
				if (tm.pTime == timeSpan)
				{
					return tm;
				}

				if (tm.pTime <= timeSpan)
				{
					if (timeMarker == null)
					{
						timeMarker = tm;
					}
					else if (tm.pTime > timeMarker.pTime)
					{
						timeMarker = tm;
					}
				}
			}
			// Holds while the zero marker exists, because timeSpan was clamped to zero or more.
			ErrEnum.Assert(timeMarker != null);
			return timeMarker;
		}

		/// <summary>
		/// Find the time marker associated with an exact time step.
		/// </summary>
		/// <param name="timeSpan">The sought-for time marker time span</param>
		/// <returns>Null iff the specified time step is not contained within this timeline</returns>
		public TimeMarker FindSpecificTimeMarker(TimeSpan timeSpan)
		{
			if (timeSpan < TimeSpan.Zero)
			{
				timeSpan = TimeSpan.Zero;
			}

			foreach (TimeMarker timeMarker in this)
			{
				if (timeMarker.pTime == timeSpan)
				{
					return timeMarker;
				}
			}
			return null;
		}

		/// <summary>
		/// Get the first time marker (time = 0 seconds) off the rights timeline.
		/// That is, this operation will not return null.
		/// </summary>
		/// <returns></returns>
		public TimeMarker GetFirstTimeMarker()
		{
			return FindSpecificTimeMarker(TimeSpan.Zero);
		}

		/// <summary>
		/// Return the final time marker off the timeline.  That is, return
		/// the most recent time marker.  Data model stability mandates that
		/// this operation will never return null.
		/// </summary>
		/// <returns></returns>
		public TimeMarker GetFinalTimeMarker()
		{
			TimeMarker timeMarker = null;

			foreach (TimeMarker tm in this)
			{
				if (timeMarker == null)
				{
					timeMarker = tm;
				}
				else if (timeMarker.pTime < tm.pTime)
				{
					timeMarker = tm;
				}
			}
			ErrEnum.Assert(timeMarker != null);
			return timeMarker;
		}

		/// <summary>
		/// Determine the next timemarker following the specified time marker.
		/// Establish bidirectional pointer to the next timemarker.
		/// </summary>
		/// <param name="timeMarker"></param>
		/// <returns></returns>
		public TimeMarker GetNextMarker(TimeMarker timeMarker)
		{
			TimeMarker nextTimeMarker = null;

			foreach (TimeMarker tm in this)
			{
				if (tm == timeMarker)
				{
					continue;
				}

				// Only strictly later markers qualify, so one at the same time is never taken as
				// next.
				if (tm.pTime <= timeMarker.pTime)
				{
					continue;
				}

				if (nextTimeMarker == null || 
					tm.pTime < nextTimeMarker.pTime)
				{
					nextTimeMarker = tm;
				}
			}

			if (nextTimeMarker != null)
			{
				nextTimeMarker.pPrevMarker = timeMarker;
			}

			// Null when this is the last marker.
			timeMarker.pNextMarker = nextTimeMarker;

			return nextTimeMarker;
		}

		/// <summary>
		/// Determine the timemarker that precedes the specified time marker.
		/// Establish the pointer.
		/// </summary>
		/// <param name="timeMarker"></param>
		/// <returns></returns>
		public TimeMarker GetPreviousMarker(TimeMarker timeMarker)
		{
			TimeMarker prevTimeMarker = null;

			foreach (TimeMarker tm in this)
			{
				if (tm == timeMarker)
				{
					continue;
				}

				// Only strictly earlier markers qualify. This mirrors GetNextMarker.
				if (tm.pTime >= timeMarker.pTime)
				{
					continue;
				}

				if (prevTimeMarker == null || 
					tm.pTime > prevTimeMarker.pTime)
				{
					prevTimeMarker = tm;
				}
			}

			if (prevTimeMarker != null)
			{
				prevTimeMarker.pNextMarker = timeMarker;
			}

			timeMarker.pPrevMarker = prevTimeMarker;

			return prevTimeMarker;
		}

		/// <summary>
		/// Determine whether there are no rights 
		/// associated with the RMCElement at the specified timestep.</summary>
		/// <param name="element">The element</param>
		/// <param name="timeSpan">The timestep</param>
		/// <param name="timeSpanECC"></param>
		/// <param name="expired">Am I currently in the last time marker range?</param>
		/// <returns>True iff no rights are associated with the element.</returns>
		public bool HaveNoRights(RMCElement element, TimeSpan timeSpan, 
			ref TimeSpan timeSpanECC, ref bool expired)
		{
			TimeMarker timeMarker = FindCurrentTimeMarker(timeSpan);
			ErrEnum.Assert(timeMarker != null);

			// A marker counts as a no-rights interval only when its name is exactly "No Rights".
			// The ref arguments are untouched when this returns false.
			if (timeMarker.pName.Equals("No Rights"))
			{
				// On the last marker the rights never return, so expired is set and timeSpanECC is
				// that marker's own start. Otherwise timeSpanECC is where the next marker begins.
				if (timeMarker.pNextMarker == null)
				{
					expired = true;
					timeSpanECC = timeMarker.pTime;
				}
				else
				{
					expired = false;
					timeSpanECC = timeMarker.pNextMarker.pTime;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// The internal mechanism to retrieve the Rights filter at the designated
		/// timestep for an RMCElement instance.
		/// </summary>
		/// <param name="element">The RMCElement instance of interest</param>
		/// <param name="timeSpan">The temporal location</param>
		/// <returns>The rights filter at the specified time</returns>
		public RightsFilter GetRightsFilter(RMCElement element, TimeSpan timeSpan)
		{
			TimeMarker timeMarker = FindCurrentTimeMarker(timeSpan);
			ErrEnum.Assert(timeMarker != null);
			return timeMarker.GetRightsFilter(element);
		}

		/// <summary>
		/// Build the TimeMarker list.  </summary> 
		/// <param name="min">The lower bound of the time range, inclusive.</param>
		/// <param name="max">The upper bound of the time range, inclusive.</param>
		/// <param name="list">The list (in/out).</param>
		/// <remarks>This call is based solely on internal static time markers.
		///		The query is best described as:<code>
		///	{ marker | marker.pTime &gt;= min 
		///	&amp;&amp; marker.pTime &lt;= max }</code>
		///	The client should be able to handle an empty list of markers.
		///	The data is valid for the time range [min, infinity].
		/// </remarks>
		public void GetTimeMarkersInRange(TimeSpan min, TimeSpan max, IList list)
		{
			// The caller's list is replaced, not appended to.
			list.Clear();

			// Both bounds are clamped before the assert, so min -5 s and max -2 s both become zero
			// and pass.
			if (min < TimeSpan.Zero)
			{
				min = TimeSpan.Zero;
			}

			if (max < TimeSpan.Zero)
			{
				max = TimeSpan.Zero;
			}

			ErrEnum.Assert(max >= min);
			TimeMarker markerMin = null;

			foreach (TimeMarker tm in this)
			{
				if (tm.pTime == min)
				{
					markerMin = tm;
				}

				if (tm.pTime >= min && tm.pTime <= max)
				{
					list.Add(tm);
				}
			}

			// oops, we didn't have a TimeMarker at the "min" timespan
			if (markerMin == null)
			{
				// Adds the marker in effect at min, appended after the others, so the list is not
				// in time order. With markers at 0, 5 and 10 min and range 7 to 12 min, the result
				// is [10, 5].
				list.Add(FindCurrentTimeMarker(min));
			}
		}

		/// <summary>
		/// Move a time marker.  This operation cleans up the time marker for you.
		/// It will not allow a timemarker to move into a no-mans land.
		/// </summary>
		/// <param name="timeMarker"></param>
		/// <param name="timeSpan"></param>
		public void OffsetTimeMarker(TimeMarker timeMarker, TimeSpan timeSpan)
		{
			if (timeMarker.pTime == timeSpan)
			{
				return;
			}

			// The zero marker is fixed so the timeline always covers time zero.
			if (timeMarker.pTime == TimeSpan.Zero)
			{
				// first timemarker may not be moved
				return;
			}

			// This is a hack, but allow the timemarkers to be within
			// one minute of each other.
			//
			TimeSpan mintime = TimeSpan.FromMinutes(1.0);

			if (timeSpan > timeMarker.pTime)
			{
				TimeMarker next = timeMarker.pNextMarker;
				if (next != null)
				{
					TimeSpan max = next.pTime - mintime;
					// Already within a minute of the next marker, so forward moves are ignored.
					if (timeMarker.pTime < max)
					{
						if (timeSpan > max)
						{
							timeMarker.pTime = max;
							return;
						}
						else
						{
							timeMarker.pTime = timeSpan;
							return;
						}
					}
				}
				else
				{
					// The last marker may move forward without limit.
					timeMarker.pTime = timeSpan;
					return;
				}
			}
			else if (timeSpan < timeMarker.pTime)
			{
				// Recomputes and relinks the previous marker instead of trusting pPrevMarker.
				TimeMarker prev = this.GetPreviousMarker(timeMarker);
				TimeSpan min = TimeSpan.Zero;
				if (prev != null)
				{
					min = prev.pTime + mintime;
				}

				if (timeMarker.pTime > min)
				{
					if (timeSpan < min)
					{
						timeMarker.pTime = min;
						return;
					}
					else
					{
						timeMarker.pTime = timeSpan;
					}
				}
			}
		}

		/// <summary>
		/// Must be called to destroy RightsFilters pertaining to the particular
		/// element instance.</summary>
		/// <param name="element">Destroy ECC associated with this RMC element</param>
		public void RemoveRightsFilters(RMCElement element)
		{
			foreach (TimeMarker timeMarker in this)
			{
				timeMarker.RemoveRightsFilter(element);
			}
		}

		/// <summary>
		/// All time markers are syncronized if there is only 1.
		/// </summary>
		/// <param name="timeMarker"></param>
		public void RemoveTimeMarker(TimeMarker timeMarker)
		{
			// The only marker is never removed, so the timeline keeps at least one.
			if (mTimeMarkers.Count > 1)
			{
				if (timeMarker.pPrevMarker != null)
				{
					timeMarker.pPrevMarker.pNextMarker = timeMarker.pNextMarker;
				}

				if (timeMarker.pNextMarker != null)
				{
					// The following marker takes over the removed start time, so the gap is
					// absorbed and no interval is left uncovered. Removing 5 min between 0 and 10
					// min moves the 10 min marker to 5 min. Removing the zero marker likewise
					// moves its successor to zero.
					timeMarker.pNextMarker.pTime = timeMarker.pTime;
					timeMarker.pNextMarker.pPrevMarker = timeMarker.pPrevMarker;
				}

				mTimeMarkers.Remove(timeMarker);
			}
		}

		public string pSerialName
		{
			get
			{
				return "TELVILIO.RightsTimeline";
			}
		}

		protected RightsTimeline(SerializationInfo serializationInfo,
			StreamingContext streamingContext)
		{
			mTimeMarkers = (LinkedList)serializationInfo.GetValue(
				"Markers", typeof(LinkedList));
			mRightsGroup = (RMCRightsGroupNode)serializationInfo.GetValue(
				"RightsGroup", typeof(RMCRightsGroupNode));
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo,
			StreamingContext streamingContext)
		{
			// The formatter rebuilds this type by this name, so it must stay in step with
			// pSerialName and the deserialization constructor's keys.
			serializationInfo.FullTypeName = this.pSerialName;

			serializationInfo.AddValue("Markers", mTimeMarkers);
			serializationInfo.AddValue("RightsGroup", mRightsGroup);
		}

		/// <summary>
		/// Implements the IEnumerator interface.  This method iterates through
		/// all TimeMarker instances off the timeline.
		///	</summary>
		///	<returns>An enumerator over the collection of TimeMarker instances.</returns>
		public IEnumerator GetEnumerator()
		{
			// Yields markers in list order, not time order.
			return mTimeMarkers.GetEnumerator();
		}

		/// <summary>
		/// TimeMarkers are the fundamental atomic unit of a RightsTimeline.
		/// </summary>
		[Serializable]
		public class TimeMarker : iSerial, ISerializable
		{
			public TimeMarker()
			{
			}

			/// <summary>
			/// The name of the time interval.
			/// </summary>
			public string pName
			{
				get
				{
					return mName;
				}
				set
				{
					mName = value;
				}
			}
			protected string mName;
			/// <summary>
			/// The previous TimeMarker instance off the timeline.
			/// </summary>
			public TimeMarker pPrevMarker;
			/// <summary>
			/// The next TimeMarker instance off the timeline.
			/// </summary>
			public TimeMarker pNextMarker;

			/// <summary>
			/// The temporal location of this time marker.
			/// </summary>
			public TimeSpan pTime
			{
				get
				{
					return mTime;
				}
				set
				{
					mTime = value;
				}
			}
			private TimeSpan mTime;

			protected RightsTimeline mNativeTimeline;

			/// <summary>
			/// The collection of Rights Filters (effective rights) for different
			/// RMC element instances.
			/// </summary>
			public ICollection pRightsFilters
			{
				get
				{
					return mRightsFilters.Values;
				}
			}
			protected Hashtable mRightsFilters = new Hashtable();

			/// <summary>
			/// Gets the current timemarker from the parent timeline.
			/// </summary>
			protected TimeMarker pParentMarker
			{
				get
				{
					// A timeline whose group has no group parent has no parent marker.
					if (mNativeTimeline.pParentTimeline == null)
					{
						return null;
					}
					// The parent's marker is found by this marker's own time.
					return mNativeTimeline.pParentTimeline.FindCurrentTimeMarker(mTime);
				}
			}

			/// <summary>
			/// Mechanism to create the appropriate rights filter for
			/// an element instance.
			/// </summary>
			/// <param name="element"></param>
			/// <param name="relativePosition"></param>
			/// <returns></returns>
			public RightsFilter AffirmRightsFilter(RMCElement element, eRightsTreeRelativePos relativePosition)
			{
				// An existing filter is kept and relativePosition is then ignored.
				if (mRightsFilters.Contains(element))
				{
					return (RightsFilter)mRightsFilters[element];
				}

				RightsFilter rightsFilter = element.CreateRightsFilter(relativePosition);
				mRightsFilters.Add(element, rightsFilter);
				return rightsFilter;
			}

			/// <summary>
			/// Use with care.  This constructor must not be called directly.
			/// </summary>
			/// <param name="timeline">The controlling RightsTimeline prent object</param>
			/// <param name="time">The temporal placement of this timemarker</param>
			/// <param name="elementList">The list of known RMC elements
			/// (e.g., texts, keyframes, properties, etc.)</param> 
			public TimeMarker(RightsTimeline timeline, TimeSpan time, IList elementList)
			{
				if (time < TimeSpan.Zero)
				{		
					time = TimeSpan.Zero;		
				}

				mNativeTimeline = timeline;

				// build policy for element instances
				BuildRightsFilterList(elementList);
				mTime = time;
				mName = String.Empty;
			}

			
			/// <summary>
			/// Create the default policy for different element instances.
			/// </summary>
			/// <param name="elementList"></param>
			private void BuildRightsFilterList(IList elementList)
			{
				mRightsFilters.Clear();
				foreach (RMCElement element in elementList)
				{
					// Elements without an author or without rights get no filter, and
					// GetRightsFilter asserts for them.
					if (element.pAuthor != null && element.pHasRights)
					{
						// initialize the element's proper policy
						// effectively, we just affirm ECC for each element
						mRightsFilters.Add(element, element.CreateRightsFilter(
							eRightsTreeRelativePos.CHILD));
					}

				}
			}

			/// <summary>
			/// Acquire the effective policy for an element.
			/// </summary>
			/// <param name="element"></param>
			/// <returns></returns>
			public RightsFilter GetRightsFilter(RMCElement element)
			{
				// Callers must ask only for elements that have a filter on this marker.
				ErrEnum.Assert(mRightsFilters.Contains(element));
				return (RightsFilter)mRightsFilters[element];
			}

			/// <summary>
			/// Remove the ECC prior to removing an RMCElement instance.
			/// </summary>
			/// <param name="element"></param>
			public void RemoveRightsFilter(RMCElement element)
			{
				if (mRightsFilters.Contains(element))
				{
					mRightsFilters.Remove(element);
				}
			}

			public string pSerialName
			{
				get
				{
					return "TELVILIO.RightsTimeline+TimeMarker";
				}
			}

			protected TimeMarker(SerializationInfo serializationInfo,
				StreamingContext streamingContext)
			{
				// Keys must match those written in GetObjectData.
				mName = serializationInfo.GetString("Name");

				pPrevMarker = (TimeMarker)serializationInfo.GetValue(
					"Prev", typeof(TimeMarker));
				pNextMarker = (TimeMarker)serializationInfo.GetValue(
					"Next", typeof(TimeMarker));

				mTime = (TimeSpan)serializationInfo.GetValue(
					"Time", typeof(TimeSpan));
				mRightsFilters = (Hashtable)serializationInfo.GetValue(
					"Filters", typeof(Hashtable));
				mNativeTimeline = (RightsTimeline)serializationInfo.GetValue(
					"NativeTimeline", typeof(RightsTimeline));
			}

			public virtual void GetObjectData(SerializationInfo serializationInfo,
				StreamingContext streamingContext)
			{
				// Nested type name uses '+' so the formatter can resolve it.
				serializationInfo.FullTypeName = this.pSerialName;

				serializationInfo.AddValue("Name", mName);

				serializationInfo.AddValue("Prev", pPrevMarker);
				serializationInfo.AddValue("Next", pNextMarker);

				serializationInfo.AddValue("Time", mTime);
				serializationInfo.AddValue("Filters", mRightsFilters);
				serializationInfo.AddValue("NativeTimeline", mNativeTimeline);
			}
		}

		protected RMCRightsGroupNode mRightsGroup;

		public DateTime pTimeOrigin
		{
			get
			{
				// Dereferences mRightsGroup, which the parameterless constructor leaves null.
				return mRightsGroup.pContainer.pTimeCreated;
			}
		}

		public RightsTimeline pParentTimeline
		{
			get
			{
				ErrEnum.Assert(mRightsGroup != null);

				// Only a parent that is itself a rights group node continues the chain. Any other
				// parent ends it.
				RMCRightsGroupNode obj = mRightsGroup.pParent as RMCRightsGroupNode;
				if (obj == null)
				{
					return null;
				}
				return obj.pRightsTimeline;
			}
		}
	}
}
