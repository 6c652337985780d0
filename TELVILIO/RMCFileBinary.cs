using System;
using System.IO;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO {
/// <summary>
/// Binary portion of a file, which may be empty, weakly proxied, or inlined.
/// A proxied binary uses a path to dereference the binary when it is needed.
/// An inlined binary has its data stored in the original container.
/// </summary>
[Serializable()]
public class RMCFileBinary : iSerial
{
	/// <summary>
	/// Replaces each invalid path character before export, so the exported name can differ from the
	/// stored one.
	/// </summary>
	protected static char mInvalidReplacementChar = '_';

	// NOTE: Proxied path to the file, serialized during dormancy.
	// The id is valid only while the file system is the same.
	string mSourcePath = string.Empty;
	public string pSourcePath { get { return mSourcePath; } }

	// NOTE: Serialized position in Original file of hash objects and compressed encrypted, signed streams.
	long mInlinePosition = -1; 

	enum eState
	{
		NULL = 0,							// there is no data at all
		PROXY = 1,							// there is a weakly proxied source to the data
		INLINED = 2							// the data is inlined into the source container
	}
	private eState mState;

	// signals post load deletion of a binary without modifying the binary
	private bool mRemoved;

	private long mBinarySize = 0;				 // distinct from original file size
	public long pBinarySize { get { return mBinarySize; } } 

	/// <summary>
	/// The ref flags carry the first length failure across a batch; once either is set, every later
	/// call returns false at once.
	/// </summary>
	public bool Export(string fullPath, RMContainer container, ref bool fullPathTooLong, ref bool dirNameTooLong, ref string invalidName)
	{
		if(fullPathTooLong || dirNameTooLong)
		{
			return false;
		}
		if (mState == eState.NULL)			// there is nothing to do
		{
			return false;
		}
		if (mRemoved)
		{
			return false;
		}

		foreach (char c in Path.GetInvalidPathChars()) 
		{
			fullPath = fullPath.Replace(c, mInvalidReplacementChar);
		}
 
		// 260 and 248 are the classic Windows MAX_PATH limits for a full path and a directory;
		// longer paths are reported, not attempted.
		if(fullPath.Length >= 260)
		{
			fullPathTooLong = true;
			invalidName = fullPath;
			return false;
		}

		{
			string filedir = Path.GetDirectoryName(fullPath);

			if(filedir.Length >= 248)
			{
				dirNameTooLong = true;
				invalidName = filedir;
				return false;
			}
			
			Directory.CreateDirectory(filedir);

			switch (mState)
			{
				case eState.INLINED:
				{
					// The caller's stream stays positioned at the chunk start only until
					// ExtractFile reads it, so the container file is opened fresh for each export.
					Stream container_file = container.OpenOriginalFile();		// unencrypted
					container_file.Seek(mInlinePosition, SeekOrigin.Begin);		// position for CHUNK_FILEDATA_RMC
					FileCryptoMgr.pSingle.ExtractFile(container.pSymmetricKey, container_file, fullPath);
					container_file.Close();
					break;
				}
				case eState.PROXY:
				{
					// Skip copying, if this is the file it came from
					if (string.Compare(Path.GetFullPath(mSourcePath), Path.GetFullPath(fullPath)) != 0)
					{
						File.Copy(mSourcePath, fullPath, true);
					}
					break;
				}
				default:
					ErrEnum.Assert(false);
					break;
			}
			return true;
		}
	} // Export

	public RMCFileBinary()
	{
		// used for deferred construction from SerialMgr
	}

	public RMCFileBinary(string sourcepath)
	{
		// A null path gives an empty binary: SetProxy(null) marks it NULL and removed.
		if (sourcepath != null) 
		{
			FileInfo fi = new FileInfo(sourcepath);
			ErrEnum.Assert(fi.Exists);
			mBinarySize = fi.Length;
		}
		else 
		{
			mBinarySize = 0;
		}
		SetProxy(sourcepath);
	} // RMCFileBinary

	/// <summary>
	/// The caller owns the returned stream and must close it; a proxy that cannot be opened returns
	/// null instead of throwing.
	/// </summary>
	public virtual Stream GetStream(RMContainer container)
	{
		if (! HasFileData()) {
			return null;
		}	
		switch (mState)
		{
			case eState.NULL:
				return null;
			case eState.INLINED:
			{
				Stream containerFile = container.OpenOriginalFile();
				containerFile.Seek(mInlinePosition, SeekOrigin.Begin);
				Stream memStream = FileCryptoMgr.pSingle.ExtractFileToMemStream(container.pSymmetricKey, containerFile);
				containerFile.Close();
				return memStream;
			}
			case eState.PROXY:
			{
				try 
				{
					FileStream readStream = File.Open(mSourcePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					return readStream;
				} 
				catch (IOException) 
				{
					return null;
				} 
				catch (UnauthorizedAccessException) 
				{
					return null;
				}
			}
			default:
				ErrEnum.Assert(false);
				return null;
		}
	} // GetStream

	public long GetTransformedLength(RMContainer container)
	{
		if (mState == eState.NULL) {
			return 0;
		}
		// The size is the proxied source's length; a deserialized binary keeps 0 here because the
		// size is not serialized.
		return FileCryptoMgr.pSingle.GetTransformedLength(container.pSymmetricKey, pBinarySize);
	} // GetTransformedLength

	public bool HasFileData()
	{
		if (mRemoved) {
			return false;
		}
		switch (mState)
		{
			case eState.NULL:
				return false;
			case eState.INLINED:
				return mInlinePosition >= 0;
			case eState.PROXY:
				// Checked on each call, so a proxy whose file was deleted from disk stops
				// reporting data.
				return File.Exists(mSourcePath);
			default:
				ErrEnum.Assert(false);
				return false;
		}
	} // HasFileData

	public void SetProxy(string sourcepath)
	{
		if (sourcepath != null)
		{
			// Stored as an absolute path so a later change of working directory does not break the
			// proxy.
			mSourcePath = Path.GetFullPath(sourcepath);	// store absolute path for later referencing
			mState = eState.PROXY;
			mRemoved = false;			
		}
		else
		{
			mSourcePath = null;
			mState = eState.NULL;
			mRemoved = true;
		}
		mInlinePosition = -1;
	} // SetProxy

	public void Remove()
	{
		mRemoved = true;
	} // Remove

	public bool Restore()
	{
		mRemoved = false;
		return HasFileData();
	} // Restore

	/// <summary>
	/// Opens and closes the proxy file only to find out whether it is locked before a save starts.
	/// </summary>
	public bool TryWriteBinaryData()
	{
		if (!HasFileData()) {
			return true;
		}
		switch (mState)
		{
			case eState.NULL:
				return true;
			case eState.INLINED:
				return true;
			case eState.PROXY:
			{
				try 
				{
					FileStream readStream = File.Open(mSourcePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					readStream.Close();
				} 
				catch 
				{
					// Don't throw, because this is designed to let Save() deal with this problem, and because HasFileData()
					// already checked file existence.  Other problems shouldn't be caused by locking, and are dealt with in Save().
					return false;
				}
				return true;
			}
			default:
				return false;
		}
	} // TryWriteBinaryData
		
	public void WriteBinaryData(RMContainer container, Stream inStream, Stream outStream)
	{
		if (!HasFileData()) {
			return;
		}

		// reset in case position in the source stream is outside of this data (eg. a file is wholly contained in and originated from an RMC file)
		long inPosition = mInlinePosition;
		mInlinePosition = outStream.Position;
		switch (mState)
		{
			case eState.INLINED:
				inStream.Seek(inPosition, SeekOrigin.Begin);
				FileCryptoMgr.pSingle.CopyCryptoFile(inStream, outStream);
				return;
			case eState.PROXY:
				FileCryptoMgr.pSingle.InlineFile(container.pSymmetricKey, outStream, mSourcePath);
				return;
			case eState.NULL:
				break;
			default:
				ErrEnum.Assert(false);
				break;
		}
	} // WriteBinaryData

	/// <summary>
	/// Hashes the full plaintext stream, so a binary without data adds no bytes to the hash.
	/// </summary>
	public void WriteHashData(RMContainer container, BinaryWriter binWriter)
	{
		if (!HasFileData()) {
			return;
		}

		// NOTE: bytes read and bytes hashed are independent.  Hash only what is specified.
		Stream fileStream = GetStream(container);		// enables support for different types of stream
		if (fileStream != null)
		{
			SerialMgr.CopyStream(fileStream, binWriter.BaseStream, fileStream.Length);
			fileStream.Close();
		}
	} // WriteHashData

	// iSerial  -----------------------------------------------------------------------
	#region iSerial
	private string pLocalSerialName { get { return "TELVILIO.RMCFileBinary"; } }
	public string pSerialName { get { return pLocalSerialName; } }
	protected RMCFileBinary(SerializationInfo serializationInfo, StreamingContext streamingContext)
	{
		mInlinePosition = serializationInfo.GetInt64("InlinePos");
		if (mInlinePosition >= 0) 
		{
			mState = eState.INLINED;
		}
		else 
		{
			mState = eState.NULL;
		}
		// Proxy paths are not serialized, so a loaded binary is either inlined or empty.
		mSourcePath = string.Empty;	// this means we have no proxy
	} // RMCFileBinary

	public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
	{
		serializationInfo.FullTypeName = pSerialName;
		// A dummy entry under the type name, which the deserializing constructor never reads.
		serializationInfo.AddValue(pLocalSerialName, 0);

		// We don't serialize the path, state, or remove, because postload we can't use them, and need the full
		// blown RMCFileBinary object to answer questions and do aggregations (eg. replace, remove).

		// NOTE: Recipients of the InlinePosition beware: you must be able to read the rest of the container
		// after the end of object encoding to dereference this position.
		serializationInfo.AddValue("InlinePos", mRemoved ? -1L : mInlinePosition);
	} // GetObjectData
	#endregion
} // RMCFileBinary


} // end namespace
