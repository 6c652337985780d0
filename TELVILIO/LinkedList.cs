/*
 * A doubly linked list of objects that implements IList, with forward and reverse iterators and
 * hand-written serialization. Every mutating method keeps mHead, mTail and mCount in step. When
 * the count is zero both ends are null, and when it is one both ends point at the same node.
 * Indexed access walks from the head, so it costs O(index). Iterators read the list's head or tail
 * only on their first MoveNext. Serialization stores the count and the two ends, and each Node
 * writes its own neighbours and object.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace TELVILIO {
	
	//iterator usage:
	//LinkedList.Iterator list_itr = list.CreateIterator();
	//while (list_itr.MoveNext()) {
	//	// this actually operates on the list items
	//	int o = (int) list_itr.Current; // get the current item
	//	o = o + o;
	//}
	//
	//
	//access to head and tail is now protected so subclasses can access the linked structure directly. 
	//to use: LinkedList tail = this.mTail;

	[Serializable]
	public class LinkedList : iSerial, ISerializable, IList {	
		/// <summary>
		/// Must equal the number of nodes reachable from mHead, because the pop methods and the
		/// index bounds checks test this count rather than the links.
		/// </summary>
		private int  mCount;
		protected LinkedList.Node  mHead;
		protected LinkedList.Node  mTail;	
		
		/// <summary>
		/// There are three states: not started (cursor null, mEnd false), on an item (cursor set),
		/// and past the end (cursor null, mEnd true).
		/// </summary>
		public class Iterator : IEnumerator {		
			protected Iterator() {}

			public Iterator(LinkedList list) {
				mList = list;
				mCursor = null;
				mEnd = false;
			}

			/// <summary>
			/// Before the first MoveNext this returns null instead of throwing. After the end has
			/// been reached it throws until Reset is called.
			/// </summary>
			public object  Current {
				get {
					if (mEnd) {
						throw new InvalidOperationException(); // out of bounds check
					} else {
						if (mCursor != null)
							return mCursor.mObj;
						else
							return null;
					}
				}			
			}

			/// <summary>
			/// For [a, b], the first call loads the head (a) and returns true, and the second
			/// follows mNext to b and returns true. The third reaches null, sets mEnd and returns
			/// false, and every later call returns false until Reset.
			/// </summary>
			public virtual bool  MoveNext() {		
				if (mCursor != null)
					mCursor = mCursor.mNext;
				else {
					if (mEnd)
						return false;

					mCursor = mList.mHead;
				}

				if (mCursor == null) {
					mEnd = true;
					return false;
				}
				return true;	
			}
		
			public void  Reset() {
				mCursor = null;
				mEnd = false;
			}
		
			protected LinkedList.Node  mCursor; 
			protected bool  mEnd; // Out of bounds check.
			protected LinkedList mList;
		}

		/// <summary>
		/// Runs the same state machine mirrored, starting at mTail and following mPrev.
		/// </summary>
		public class ReverseIterator : LinkedList.Iterator {
			private ReverseIterator() {}

			public ReverseIterator (LinkedList list) : base (list) {
			}

			public override bool  MoveNext() {

				if (mCursor != null)
					mCursor = mCursor.mPrev;
				else {
					if (mEnd)
                        return false;
					
					mCursor = mList.mTail;
				}

				if (mCursor == null) {
					mEnd = true;
					return false;
				}
                return true;
			}
		}

		[Serializable]
		public class Node : iSerial, ISerializable {			
			public Node() {
				mPrev = null;
				mNext = null;
			}

			public LinkedList.Node mNext;	
			public object mObj;	
			public LinkedList.Node mPrev;

			#region Serialization Implementation
			private string pLocalSerialName {
				get {
					return "TELVILIO.LinkedList+Node";
				}
			}

			public string pSerialName {
				get {
					return pLocalSerialName;
				}
			}

			/// <summary>
			/// The deserialization constructor restores the links and the payload from the "Prev",
			/// "Next" and "Obj" entries that GetObjectData writes.
			/// </summary>
			protected Node (SerializationInfo serializationInfo, StreamingContext streamingContext) {
				this.mPrev = (LinkedList.Node) serializationInfo.GetValue ("Prev", typeof (LinkedList.Node));
				this.mNext = (LinkedList.Node) serializationInfo.GetValue ("Next", typeof (LinkedList.Node));
				this.mObj = serializationInfo.GetValue ("Obj", typeof (object));
			}

			/// <summary>
			/// Sets the serialized type name and adds a marker entry keyed by that name with value
			/// 0, then adds the two neighbour references and the payload. The formatter therefore
			/// reaches the rest of the chain through these links.
			/// </summary>
			public virtual void GetObjectData (SerializationInfo serializationInfo, StreamingContext streamingContext) {
				serializationInfo.FullTypeName = this.pSerialName;
				serializationInfo.AddValue (pLocalSerialName, 0);
				serializationInfo.AddValue ("Prev", this.mPrev);
				serializationInfo.AddValue ("Next", this.mNext);
				serializationInfo.AddValue ("Obj", this.mObj);
			}
			#endregion
		}

		/// <summary>
		/// Returns null on an empty list, so an empty list cannot be told apart from a stored null
		/// at the back.
		/// </summary>
		public object  pBack {
			get {
				if (mCount == 0)
                    return null;
				return mTail.mObj;
			}
		}

		public object  pFront {
            get {
				if (mCount == 0)
					return null;
				return mHead.mObj;
			}
		}

		// factory method to create an iterator
		public LinkedList.Iterator  CreateIterator() {
			return new LinkedList.Iterator(this);
		}

		// factory method to create an iterator
		public LinkedList.Iterator  CreateReverseIterator() {	
			return new LinkedList.ReverseIterator(this);
		}

		// find a node by index
		private LinkedList.Node  FindNodeByIndex(int index) {	
			if (index >= mCount)
				throw new ArgumentOutOfRangeException ();
	
			LinkedList.Node retVal = mHead;
			for (int i=0; i<index; i++) {
				retVal = retVal.mNext;
			}
			return retVal;
		}
	
		// simple access functions
		public object  FindObjByIndex (int index) {	
			LinkedList.Node node = FindNodeByIndex (index);
			return (object) node.mObj;
		}

		// constructor
		public LinkedList () {
			mCount = 0;
			mHead = null;
			mTail = null;
		}

		// queue-ish functions
		public object  PopBack() {
			if (mCount == 0)
				return null;
			object retVal = mTail.mObj;
	
			if (mCount == 1) {
				mHead = null;
				mTail = null;
			} else {
				mTail = mTail.mPrev;
				mTail.mNext = null;
			}
			mCount--;
	
			return retVal;
		}

		/// <summary>
		/// This mirrors PopBack at the head: it returns null when empty and clears both ends when
		/// one element is left.
		/// </summary>
		public object  PopFront() {
			if (mCount == 0)
				return null;
			object retVal = mHead.mObj;
	
			if (mCount == 1) {
				mHead = null;
				mTail = null;
			} else {
				mHead = mHead.mNext;
				mHead.mPrev = null;
			}
			mCount--;
	
			return retVal;
		}

		/// <summary>
		/// On an empty list the new node becomes both head and tail. Otherwise it is linked after
		/// the current tail.
		/// </summary>
		public void  PushBack (object obj) {
			LinkedList.Node node = new LinkedList.Node ();
			node.mObj = obj;
		
			if (mCount == 0) {
				mHead = node;
				mTail = node;
			} else {
				mTail.mNext = node;
				node.mPrev = mTail;
				mTail = node;
			}
			mCount++;
		}

		/// <summary>
		/// On an empty list the new node becomes both ends. Otherwise it is linked before the
		/// current head.
		/// </summary>
		public void  PushFront (object obj) {
			LinkedList.Node node = new LinkedList.Node ();
			node.mObj = obj;
		
			if (mCount == 0) {
				mHead = node;
				mTail = node;
			} else {
				mHead.mPrev = node;
				node.mNext = mHead;
				mHead = node;
			}
			mCount++;
		}
		
		#region IList Members

		public int Count {
			get { return mCount; }
		}

		public bool IsSynchronized {
			get { return false; }
		}

		public object SyncRoot {
			get { return null; }
		}

		/// <summary>
		/// Example: with 3 items, an array of length 5 and index 2, the check 3 &gt; 5 - 2 fails,
		/// so the items go into slots 2, 3 and 4. Index 3 would throw. Because index must be below
		/// array.Length, even an empty list throws for index == Length.
		/// </summary>
		public void CopyTo (Array array, int index) {
			// check arguments.
			if (array == null) {
				throw new ArgumentNullException ();
			}
			if (index < 0) {
				throw new ArgumentOutOfRangeException ();
			}
			if (array.Rank > 1) {
				throw new ArgumentException ();
			}
			if (index >= array.Length) {
				throw new ArgumentException ();
			}
			if (mCount > array.Length - index) {
				throw new ArgumentException ();
			}

			// copy elements.
			int i = index;
			// Enumerates through GetEnumerator, so the items are copied head to tail.
			foreach (object o in this) {
				array.SetValue (o, i);
				i++;
			}
		}

		public bool IsFixedSize {
			get { return false; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

        /// <summary>
        /// The setter replaces the object held by an existing node and leaves the count and links
        /// unchanged.
        /// </summary>
        public object this[int index] {
			get { return FindObjByIndex (index); }
            set {
				LinkedList.Node node = FindNodeByIndex (index);
				node.mObj = value;
			}
        }

		public int Add (object obj) {
			PushBack (obj);
			// After PushBack the new item is last, so mCount - 1 is its index.
			return mCount - 1;
		}

		/// <summary>
		/// Each node is unlinked and its object is released before the ends and the count are
		/// reset.
		/// </summary>
		public void Clear () {

			// run through whole list and clear it out.
			LinkedList.Node go = mHead;
			while (go != null) {
				LinkedList.Node toast = go;
				go = go.mNext;
				toast.mObj = null;
				toast.mPrev = null;
				toast.mNext = null;
			}
			
			mHead = null;
			mTail = null;
			mCount = 0;
		}

		public bool Contains (object obj) {

			for (LinkedList.Node node = mHead; node != null; node = node.mNext) {
				// object.Equals(a, b) treats two nulls as equal, so a stored null can be found.
				// The same holds in IndexOf and Remove.
				if (object.Equals (node.mObj, obj))
					return true;
			}
			return false;
		}

		public int IndexOf (object obj) {

			int counter = 0;
			for (LinkedList.Node node = mHead; node != null; node = node.mNext) {
				if (object.Equals (node.mObj, obj))
					return counter;
				counter ++;
			}

			return -1; // not found
		}

		/// <summary>
		/// index == mCount appends and index 0 prepends. Otherwise the node at index - 1 is found
		/// and the new node is spliced after it. Example: Insert(1, x) on [a, b, c] links x between
		/// a and b, giving [a, x, b, c] with a count of 4.
		/// </summary>
		public void Insert (int index, object obj) {

			if (index > mCount)
				throw new ArgumentOutOfRangeException ();

			if (index == 0) {
				PushFront (obj);
				return;
			}

			if (index == mCount) {
				PushBack (obj);
				return;
			}

	
			LinkedList.Node prevNode = FindNodeByIndex (index-1); // the node that will be before the new node.
	
			LinkedList.Node newNode = new LinkedList.Node ();
			newNode.mObj = obj;
	
			newNode.mPrev = prevNode;
			newNode.mNext = prevNode.mNext;
	
			newNode.mPrev.mNext = newNode;
			newNode.mNext.mPrev = newNode;
	
			mCount ++;
		}

		/// <summary>
		/// Removes only the first match and does nothing if there is none. A head or tail match
		/// goes through PopFront or PopBack so that the ends and the count stay consistent.
		/// </summary>
		public void Remove (object obj) {
	
			// run through whole list, it's only O(n) 
			for (LinkedList.Node node = mHead; node != null; node = node.mNext) {
				if (object.Equals (node.mObj, obj)) {
					if (node == mHead) {
						PopFront ();
						return;
					}
					if (node == mTail) {
						PopBack ();
						return;
					}
	
					node.mPrev.mNext = node.mNext;
					node.mNext.mPrev = node.mPrev;
					node.mNext = null;
					node.mPrev = null;
					node.mObj = null;
							
					mCount --;
					return;
				}
			}
		}

		/// <summary>
		/// Index 0 and the last index use the pop methods. A middle node is unlinked from both
		/// neighbours, which must exist because it is neither end.
		/// </summary>
		public void RemoveAt (int index) {
	
			if (index >= mCount)
				throw new ArgumentOutOfRangeException ();
			
			if (index == 0) {
				PopFront ();
				return;
			}
			if (index == mCount - 1) {
				PopBack ();
				return;
			}
	
			LinkedList.Node node = FindNodeByIndex (index);
	
			node.mPrev.mNext = node.mNext;
			node.mNext.mPrev = node.mPrev;
			node.mNext = null;
			node.mPrev = null;
			node.mObj = null;
					
			mCount --;
		}

		#endregion
	
		#region Serialization Implementation
		
		private string  pLocalSerialName {
			get {
				return "TELVILIO.LinkedList";
			}
		}

		public string  pSerialName {
			get {
				return pLocalSerialName;
			}
		}

		/// <summary>
		/// Restores the count and the two ends. The links between the nodes are rebuilt by each
		/// Node's own deserialization constructor.
		/// </summary>
		protected LinkedList (SerializationInfo serializationInfo, StreamingContext streamingContext) {

			this.mCount = serializationInfo.GetInt32 ("Count");
			this.mHead = (LinkedList.Node) serializationInfo.GetValue ("Head", typeof (LinkedList.Node));
			this.mTail = (LinkedList.Node) serializationInfo.GetValue ("Tail", typeof (LinkedList.Node));
		}

		/// <summary>
		/// Writes the same marker pattern as Node.GetObjectData, then the count and the two ends.
		/// </summary>
		public virtual void  GetObjectData (SerializationInfo serializationInfo, StreamingContext streamingContext) {
	
			serializationInfo.FullTypeName = this.pSerialName;
			serializationInfo.AddValue (pLocalSerialName, 0);
			serializationInfo.AddValue ("Count", this.mCount);
			serializationInfo.AddValue ("Head", this.mHead);
			serializationInfo.AddValue ("Tail", this.mTail);
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns the forward Iterator, so foreach runs from head to tail.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new Iterator (this);
		}
		#endregion
	}
}
