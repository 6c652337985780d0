/*
 * Represents one file in the container as two RMCFileBinary parts, an original and an optional
 * rendered version, both always present even when empty. Export appends the node name to a base
 * path, rejects targets that resolve outside that base, checks the EXPORT right and the overwrite
 * callback, and then hands off to the original binary. Size, data writing and hashing all handle
 * the original first and the rendered part second, so those passes stay in step with each other.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Text; 
using ZalraRio;

namespace TELVILIO {

/// <summary>
/// RMC node to represent an individual source file with its RMC enablement.
/// </summary>
[Serializable()]
public class RMCFileNode : RMCElement, iHashable
{
	/// <summary>
	/// A null source path yields an empty binary, never a null reference, so the accessors below
	/// call into both binaries without null checks.
	/// </summary>
	private RMCFileBinary mOriginalBinary;
	private RMCFileBinary mRenderedBinary;

	/// <summary>
	/// Taken from the caller rather than read from disk; it is handed back to the container when
	/// this node is removed.
	/// </summary>
	private long mFileSize;						// size of real file (may not yet be encrypted)

	public string pFilePath { get { return mOriginalBinary.pSourcePath; } }
	public string pRenderedPath { get { return mRenderedBinary.pSourcePath; } }

	public long pFileSize { get { return mFileSize; } }

	public bool pHasOriginal { get { return mOriginalBinary.HasFileData(); } }
	public bool pHasRendered 
	{ 
		get 
		{
			if (mRenderedBinary.HasFileData()) 
			{
				return true;
			}
			// Falls back to whether DocViewer can show the file type itself, so this can be true
			// with no rendered binary at all.
			return DocViewer.IsSupported(mName);
		}
	} // pHasRendered

	protected RightsProfileMask mRightsProfileMask;

	public void AddRenderedFile(string sourcepathrendered)
	{
		mRenderedBinary.SetProxy(sourcepathrendered);
	} // AddRenderedFile

	public bool Export(
		StringBuilder pathBuilder,
		IList errorList, 
		RMCFilesAPI.dQueryExportOverwrite queryExportOverwrite,
		ref bool fullPathTooLong,
		ref bool dirNameTooLong,
		ref string invalidName
		)
	{
		if(fullPathTooLong || dirNameTooLong)
		{
			return false;
		}
		// The base path is captured before the name is appended; the caller's builder keeps the
		// appended name afterwards.
		string basepath = pathBuilder.ToString();
		pathBuilder.Append(pName);
		string fullpath = pathBuilder.ToString();
		// Stops names such as "..\x" from escaping the base folder.
		if (!IsInsideFolder(basepath, fullpath))
		{
			return false;
		}
		return Export(fullpath, errorList, queryExportOverwrite, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
	} // Export

	/// <summary>
	/// Invalid path characters are replaced in both strings, as RMCFileBinary.Export does. An empty
	/// folder means the current directory. A trailing separator is added so that "C:\out" does not
	/// accept "C:\outside\f". The match ignores case.
	/// </summary>
	private static bool IsInsideFolder(string folder, string path)
	{
		foreach (char c in Path.GetInvalidPathChars())
		{
			folder = folder.Replace(c, '_');
			path = path.Replace(c, '_');
		}
		string baseFull = Path.GetFullPath(folder.Length == 0 ? "." : folder);
		if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			baseFull += Path.DirectorySeparatorChar;
		}
		string full = Path.GetFullPath(path);
		return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
	} // IsInsideFolder

	public bool Export(
		string fullpath, 
		IList errorList, 
		RMCFilesAPI.dQueryExportOverwrite queryExportOverwrite,
		ref bool fullPathTooLong,
		ref bool dirNameTooLong,
		ref string invalidName)
	{
		if(fullPathTooLong || dirNameTooLong)
		{
			return false;
		}
		if (!pHasOriginal) {
			return false;
		}			
		// A denied export adds this node to errorList when a list is given.
		if (!mContainer.pAuthor.IsPermitted(this, RightsFieldID.EXPORT, true, false))
		{ 
			if (errorList != null)
			{
				errorList.Add(this);
			}
			return false;
		}
		if ( File.Exists(fullpath) ) {
			// With no callback, an existing target is never overwritten and the call reports
			// failure.
			if (queryExportOverwrite == null) {
				return false;
			}
			if (!queryExportOverwrite(Path.GetFileName(fullpath), fullpath)) {
				// A declined overwrite returns true: it counts as handled, although nothing is
				// written.
				return true;
			}
		}
		// The binary may set the ref flags, which make every later Export call return false at
		// once.
		return mOriginalBinary.Export(fullpath, mContainer, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
	} // Export

	public DocViewer GetDocViewer()
	{
		// prefer the file that got encrypted and attached to our container
		if (mRenderedBinary.HasFileData()) 
		{
			// The rendered stream is passed with only the extension, while the original below gets
			// the full name.
			DocViewer retVal = DocViewer.Create(mRenderedBinary.GetStream(mContainer), Path.GetExtension(mName));
			return retVal;
		}

		// fall back to an already well-formed file as long as we support it (this produces html directly, no need to create a file on disk)
		if (DocViewer.IsSupported(mName)) 
		{			
			return DocViewer.Create(mOriginalBinary.GetStream(mContainer), mName);
		}

		return null;
	} // GetDocViewer

	public Stream GetStream(bool getRenderedVersion)
	{
		if (getRenderedVersion) {
			return mRenderedBinary.GetStream(mContainer);
		}
		else {
			return mOriginalBinary.GetStream(mContainer);
		}
	} // GetStream

	public void RemoveOriginal()
	{
		mOriginalBinary.Remove();
	} // RemoveOriginal

	public void RemoveRendered()
	{
		mRenderedBinary.Remove();
	} // RemoveRendered

	public bool RestoreOriginal()
	{
		return mOriginalBinary.Restore();
	} // RestoreOriginal

	public bool RestoreRendered()
	{
		return mRenderedBinary.Restore();
	} // RestoreRendered

	public RMCFileNode()
	{
		// Used for deferred construction from Serial version
	} // RMCFileNode

	public RMCFileNode(string sourcepath, string name, long fileSize)
		:this(sourcepath, string.Empty, name, fileSize)
	{
	
	} // RMCFileNode

	public RMCFileNode(string sourcepath, string sourcepathrendered, string name, long fileSize)
	{
		// An empty rendered path becomes null, which gives an empty binary; at least one of the
		// two paths must be non-null.
		if (sourcepathrendered == string.Empty) {
			sourcepathrendered = null;
		}
		ErrEnum.Assert(sourcepath != null || sourcepathrendered != null, ErrEnum.eType.INVALID_ARGUMENT);
		mOriginalBinary = new RMCFileBinary(sourcepath);
		mRenderedBinary = new RMCFileBinary(sourcepathrendered);
		ChangeName(name);
		mRightsProfileMask = new RightsProfileMask(pRightsSchemaID);
		mFileSize = fileSize;
	} // RMCFileNode

	private void UpdateMask()
	{
		mRightsProfileMask.SetFieldMask(RightsFieldID.EXPORT, false);
	} // UpdateMask

	// RMCElement overrides 
 
	public override string pSerialName { get { return "TELVILIO.RMCFileNode"; } }
	public override RightsProfileMask pRightsProfileMask { get { return mRightsProfileMask; } }
	public override RightsSchemaID pRightsSchemaID { get { return RightsSchemaID.FILE; } }

	public override long GetDataSectionSize()
	{
		// Empty binaries add 0.
		return mOriginalBinary.GetTransformedLength(pContainer) + mRenderedBinary.GetTransformedLength(pContainer);
	} // GetDataSectionSize

	// NOTE: we split this up because we needed to enumerate sections before encryption and serialization of data
	public bool TryWriteBinaryData()
	{
		// Only the original is checked; the rendered binary is not.
		return mOriginalBinary.TryWriteBinaryData();
	} // TryWriteBinaryData

	public override void WriteFileDataSection(Stream inStream, Stream outStream)
	{
		// Each binary records outStream.Position as its new inline position, so the original
		// always lands before the rendered data.
		mOriginalBinary.WriteBinaryData(mContainer, inStream, outStream);
		mRenderedBinary.WriteBinaryData(mContainer, inStream, outStream);
	} // WriteFileDataSection

	// iSerial  -----------------------------------------------------------------------

	protected RMCFileNode(SerializationInfo serializationInfo, StreamingContext streamingContext) : 
		base(serializationInfo, streamingContext)
	{
		// Deserialized binaries come back inlined or empty, with no source path.
		mOriginalBinary = (RMCFileBinary)serializationInfo.GetValue("Original", typeof(RMCFileBinary));
		mRenderedBinary = (RMCFileBinary)serializationInfo.GetValue("Rendered", typeof(RMCFileBinary));
	} // RMCFileNode

	public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
	{
		base.GetObjectData(serializationInfo, streamingContext);
		serializationInfo.FullTypeName = pSerialName;
		serializationInfo.AddValue("Original", mOriginalBinary);
		serializationInfo.AddValue("Rendered", mRenderedBinary);
	} // GetObjectData
	
	public override void OnRemoveThisElement()
	{
		base.OnRemoveThisElement();
		// Returns this node's recorded size to the container.
		mContainer.ReleaseFileSize(mFileSize);
	} // OnRemoveThisElement

	public void WriteHashData(BinaryWriter binWriter)
	{
		// Original then rendered, the same order the data section is written in.
		mOriginalBinary.WriteHashData(mContainer, binWriter); 
		mRenderedBinary.WriteHashData(mContainer, binWriter); 
	} // WriteHashData

} // RMCFileNode
} // end namespace
