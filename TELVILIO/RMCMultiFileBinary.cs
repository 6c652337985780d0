/*
 * Tracks the physical data behind one element as an ordered set of pages. Each page is either a
 * disk file reached by path (PROXY) or an encrypted blob at a recorded offset inside the
 * container's original file (INLINED). The path-array constructor and SetProxy put an instance in
 * PROXY. WriteBinaryData encrypts each source file into the output stream and records where it
 * starts. GetObjectData stores only those offsets, so a deserialized instance comes back INLINED
 * and reads its pages by seeking and decrypting. Remove and Restore toggle a flag that hides the
 * data without discarding the paths or offsets.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.IO;

namespace TELVILIO
{
    // Metadata for the real, physical, arbitrarily large file data.
    [Serializable()]
    public class RMCMultiFileBinary : iSerial, ISerializable
    {
        protected static char mInvalidReplacementChar = '_';

        /// <summary>
        /// A new instance made with the parameterless constructor starts in NULL, because NULL is
        /// the enum's zero value.
        /// </summary>
        enum eState
        {
            NULL = 0,
	        PROXY = 1, // File source live in original disk files
			INLINED = 2,	// File source lives in the binary part of the tamper-proofed RMC
		}

		private string[] mSourcePaths = new string[0];
		/// <summary>
		/// A single -1 entry marks offsets that have not been written yet. HasFileData treats it as
		/// no inlined data.
		/// </summary>
		private long[] mInlinePositions = new long[]{-1};
        private eState mState;
        /// <summary>
        /// Overrides the state: while it is set, HasFileData reports no data whatever the paths or
        /// offsets hold.
        /// </summary>
        private bool mRemoved;

        /// <summary>
        /// Summed only in the path-array constructor, and not written by GetObjectData.
        /// </summary>
        private long mBinarySize;   // actual size regardless of whether it's inlined or proxied
        public string[] pSourcePaths { get { return mSourcePaths; } }	//only interesting if this metadata node represents an untransformed file
        public long pBinarySize { get { return mBinarySize; } }	

		/// <summary>
		/// Clamps page into the range 0 to pageCount-1. With 3 pages, page 5 becomes 2 and page -1
		/// becomes 0. Returns null when HasFileData is false. The caller owns the returned stream.
		/// </summary>
		virtual public Stream GetStream(RMContainer container, int page)
		{
			if ( ! HasFileData() ) { return null; } // returns null if source file doesn't exist

            if (page < 0) { page = 0; }
            // The page count comes from the array that matches the current state: offsets when
            // inlined, source paths when proxied.
            int pageCount = (mState == eState.INLINED) ? mInlinePositions.Length : mSourcePaths.Length;
            if (page >= pageCount) { page = pageCount - 1; }
 

            switch ( mState )
			{
			case eState.NULL:
				return null;

			case eState.INLINED:
				//open it up, seek, and decrypt it
				Stream outputStream = container.OpenOriginalFile();
				outputStream.Seek( mInlinePositions[page], SeekOrigin.Begin );
				Stream decryptedStream = FileCryptoMgr.pSingle.ExtractFileToMemStream( container.pSymmetricKey, outputStream );
				outputStream.Close();
				return decryptedStream;

			case eState.PROXY:
                // Returns the live file, opened read-only with shared read access. The caller must
                // close it.
                return File.Open(mSourcePaths[page], FileMode.Open, FileAccess.Read, FileShare.Read);

			default:
                ErrEnum.Assert(false);
				return null;
			}
		}

        /// <summary>
        /// Returns one stream per page, in page order, or null when there is no file data. The
        /// caller closes every stream.
        /// </summary>
        virtual public Stream[] GetStreams(RMContainer container)
        {
            if (!HasFileData()) { return null; } // returns null if source file doesn't exist

            Stream[] outputStreams = null;
            switch (mState)
            {
                case eState.NULL:
                    return null;

                case eState.INLINED:
                    //open it up, seek, and decrypt it
                    outputStreams = new Stream[mInlinePositions.Length];
 
                    Stream currentstr = null;
                    for (int i = 0; i < mInlinePositions.Length; ++i)
                    {
                        currentstr = container.OpenOriginalFile();
                        // Seeking by offset minus the current position is the same as an absolute
                        // seek. For example, from position 0 with an offset of 4096 the stream
                        // moves to 4096. The container file is reopened and closed once for each
                        // page.
                        currentstr.Seek(mInlinePositions[i] - currentstr.Position, SeekOrigin.Current);
                        outputStreams[i] = FileCryptoMgr.pSingle.ExtractFileToMemStream(container.pSymmetricKey, currentstr);
                        currentstr.Close();
                    }
                    return outputStreams;

                case eState.PROXY:
                    outputStreams = new Stream[mSourcePaths.Length];
                    for (int i = 0; i < mSourcePaths.Length; ++i)
                    {
                        outputStreams[i] = File.Open(mSourcePaths[i], FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                    return outputStreams;
                default:
                    ErrEnum.Assert(false);
                    return null;
            }
        }

        /// <summary>
        /// Asks the crypto manager for the encrypted size of the summed binary size in one call,
        /// not page by page. NULL state reports 0.
        /// </summary>
        public long GetTransformedLength(RMContainer container)
		{
            if (mState == eState.NULL)
                return 0;

            return FileCryptoMgr.pSingle.GetTransformedLength(container.pSymmetricKey, pBinarySize);
		}

		/// <summary>
		/// Reports whether the pages can actually be read now. For PROXY, every path must exist on
		/// disk, so an empty path array counts as present. For INLINED, the first offset must be at
		/// least 0.
		/// </summary>
		public bool HasFileData()
		{
			if ( mRemoved )
				return false;
			
            switch    ( mState )
			{
				default:
					ErrEnum.Assert( false );
					return false;
                case eState.NULL:
                    return false;

				case eState.INLINED:
					return mInlinePositions.Length > 0 && mInlinePositions[0] > -1;	// might not be initialized

				case eState.PROXY:
                    bool allexists = true;
                    foreach (string path in mSourcePaths)
                    {
                        if (!File.Exists(path))
                            allexists = false;
                    }
					return allexists;
			}
        
		}

        /// <summary>
        /// Called with null, it leaves the object in NULL state and marked removed. In both cases
        /// the offsets are reset to the unwritten -1 sentinel, so stale inlined positions are
        /// dropped.
        /// </summary>
        public void SetProxy(string[] sourcepaths)
		{
            if (sourcepaths != null)
            {
                mSourcePaths = new string[sourcepaths.Length];
                // The caller's array itself is kept, not a copy; the array allocated on the line
                // above is replaced at once.
                mSourcePaths = sourcepaths;
                mState = eState.PROXY;
                mRemoved = false;
            }
            else
            {
                mSourcePaths = null;
                mState = eState.NULL;
                mRemoved = true;
            }
            mInlinePositions = new long[] { -1 };
		}

		public void Remove()
		{
			mRemoved = true;
		}

		/// <summary>
		/// Clears the removed flag and returns whether data is really available afterwards. For
		/// example, it returns false if a proxied file has since been deleted.
		/// </summary>
		public bool Restore()
		{
			mRemoved = false;
			return HasFileData();
		}

		public bool Export(string fullPath, RMContainer container)
        {
		return false;
		}	
		
        // Serialization
		public bool TryWriteBinaryData()
		{
			if ( ! HasFileData() ) { return true; }	// permit metadata without file data
			
			switch    ( mState )
			{
			case eState.NULL:
				return true;
			case eState.INLINED:
				return true;
			case eState.PROXY:
				try
				{
                    foreach (string path in mSourcePaths)
                    {
                        Stream inputStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                        inputStream.Close();
                    }
					return true;
				}
				catch(Exception)
				{
					return false;
                }
			}
			return false;
		}

		/// <summary>
		/// Appends every page's encrypted bytes to outStream and updates the stored offsets to
		/// match. Inlined pages are copied as they are from their old offsets in inStream. Proxied
		/// files are encrypted with the container's key. In the proxied case mState stays PROXY,
		/// but the new offsets are what GetObjectData persists.
		/// </summary>
		public void WriteBinaryData(RMContainer container, Stream inStream, Stream outStream)
		{
			if ( ! HasFileData() )
            {
                // permit metadata without file data
                return;
            }
			
			switch    ( mState )
			{
			case eState.INLINED:
                //  inStream could be a file or an in-mem object
                long oldInlinePos;

                for (int i = 0; i < mInlinePositions.Length; ++i)
                {
                    oldInlinePos = mInlinePositions[i];
				    // The new offset is taken before copying, because the copy advances outStream
				    // past the page.
				    mInlinePositions[i] = outStream.Position;
				    inStream.Seek(oldInlinePos, SeekOrigin.Begin);
				    FileCryptoMgr.pSingle.CopyCryptoFile( inStream, outStream );
                }
				break; 
				
				
			case eState.PROXY:
                // One offset slot per source path, each filled with the output position before
                // that file is inlined.
                mInlinePositions = new long[mSourcePaths.Length];
                for (int i = 0; i < mSourcePaths.Length; ++i)
                {
                    mInlinePositions[i] = outStream.Position;
                    FileCryptoMgr.pSingle.InlineFile(container.pSymmetricKey, outStream, mSourcePaths[i]);
                }
				break;

			case eState.NULL:
				break;

			default:
				ErrEnum.Assert(false);
				break;
			}
        
		}

        /// <summary>
        /// Writes the readable bytes of each page to the writer's underlying stream, in page order,
        /// and closes each stream. The hash input therefore depends on both page order and content.
        /// </summary>
        public void WriteHashData(RMContainer container, BinaryWriter binWriter)
        {
            if ( ! HasFileData() )
            {
                return; // permit metadata without file data
            }
 
            Stream[] filestreams = GetStreams(container);
            if (filestreams != null && filestreams.Length > 0)
            {
                foreach (Stream str in filestreams)
                {
                    SerialMgr.CopyStream(str, binWriter.BaseStream, str.Length);
                    str.Close();
                }
            }
        }
        
		// Serialization
		
		string pLocalSerialName { get { return "TELVILIO.RMCMultiFileBinary"; } }
		public string pSerialName { get { return pLocalSerialName; } }
        
		#region ISerializable Members
        public RMCMultiFileBinary()
        {
        }

        /// <summary>
        /// Sums the sizes of the given files before switching to PROXY. For example, files of 1000
        /// and 2500 bytes give a binary size of 3500. A null array leaves the size at 0 and,
        /// through SetProxy, sets NULL state and marks the data removed.
        /// </summary>
        public RMCMultiFileBinary(string[] sourcepaths)
        {
            mBinarySize = 0;
            if (sourcepaths != null)
            {
                FileInfo info;
                foreach (string s in sourcepaths)
                {
                    info = new FileInfo(s);
                    // Each path is expected to exist. The length is read right after the
                    // assertion.
                    ErrEnum.Assert(info.Exists);
                    mBinarySize += info.Length;
                }
            }

            SetProxy(sourcepaths);
        }

        protected RMCMultiFileBinary(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// Get the data from serializationInfo.
            mInlinePositions = (long[])serializationInfo.GetValue("InlinePos", typeof(long[]));
			// A non-null array always has a length of 0 or more, so any stored array gives
			// INLINED, including the unwritten [-1] sentinel. HasFileData then reports no data in
			// that case.
			if ( mInlinePositions != null && mInlinePositions.Length >= 0 )
			{
				mState = eState.INLINED;
			}
			else
			{
				mState = eState.NULL;
			}
            // Source paths are not persisted, so a restored instance has none.
            mSourcePaths = new string[0];
		}
        public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            serializationInfo.FullTypeName = pSerialName;
            // Adds an element named by the serial name with the value 0, alongside the inline
            // offsets.
            serializationInfo.AddValue(pLocalSerialName, 0); // to guarantee added element exists
            serializationInfo.AddValue("InlinePos", mInlinePositions );	// only want to store inline positions, since transformed length figured out off of this
        }
		#endregion
    }
}
