/*
 * A container element that holds one file as an original binary plus a set of rendered page
 * binaries. Reads, size, data writing and hashing are passed on to both binaries, with the
 * original always before the rendered pages. Export checks the EXPORT right and the state of the
 * target file before passing the write to the original binary. The rendered pages feed a document
 * viewer; when none are stored, a viewer can be built from the original if its name is supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;

using TELVILIO;
using ZalraRio;

namespace TELVILIO
{
	[Serializable()]
	public class RMCMultiFileNode : RMCElement, iHashable
	{
        RMCFileBinary mOriginalBinary = null;
        RMCMultiFileBinary mRenderedBinaries = null;
        /// <summary>
        /// Built in the constructor for the FILE rights schema.
        /// </summary>
        protected RightsProfileMask mRightsProfileMask;
        
		/// <summary>
		/// The size given by the creator. It is handed back to the container when the element is
		/// removed.
		/// </summary>
		long mFileSize;

		public string pFilePath { get { return mOriginalBinary.pSourcePath; } }
        public string[] pRenderedPaths { get { return mRenderedBinaries.pSourcePaths; } }
        public long pFileSize { get { return mFileSize; } }

        public bool pHasOriginal { get { return mOriginalBinary.HasFileData(); } }
        /// <summary>
        /// Also true when no rendered pages are stored but DocViewer supports the name, since
        /// GetDocViewer can then build a viewer from the original.
        /// </summary>
        public bool pHasRendered
        {
            get
            {
                if (mRenderedBinaries.HasFileData())
                    return true;
                else
                {
                    return DocViewer.IsSupported(mName);
                }
            }
        }

        /// <summary>
        /// Replaces the rendered page paths and resets their inlined offsets. Passing null marks
        /// the rendered data as removed.
        /// </summary>
        public void AddRenderedFiles(string[] sourcepathsrendered)
        {
            mRenderedBinaries.SetProxy(sourcepathsrendered);            
        }
        
        /// <summary>
        /// Appends this element's name to the builder, which stays changed for the caller, and
        /// exports to the resulting path. It refuses at once if an earlier export has already
        /// flagged a path or directory name as too long.
        /// </summary>
        public bool Export(StringBuilder pathBuilder, IList errorList, RMCFilesAPI.dQueryExportOverwrite queryExportOverwrite, ref bool fullPathTooLong, ref bool dirNameTooLong, ref string invalidName)
        {
            if (fullPathTooLong || dirNameTooLong)
                return false;

            pathBuilder.Append(pName);
            string path = pathBuilder.ToString();

            return Export(path, errorList, queryExportOverwrite, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
        }

        public bool Export(string fullpath, IList errorList, RMCFilesAPI.dQueryExportOverwrite queryExportOverwrite, ref bool fullPathTooLong, ref bool dirNameTooLong, ref string invalidName)
        {
            if (fullPathTooLong || dirNameTooLong)
                return false;

			if ( ! pHasOriginal )
				return false;

            // A refused EXPORT right is reported by adding this element to the error list when one
            // is given.
            if (!mContainer.pAuthor.IsPermitted(this, RightsFieldID.EXPORT, true, false))
            {
                if (errorList != null)
                    errorList.Add(this);
                return false;
            }
            if (File.Exists(fullpath))
            {
                FileAttributes attrib = File.GetAttributes(fullpath);
                if ((attrib & FileAttributes.ReadOnly) != 0)
                {
                    fullpath = "READONLY";  //Reuse the errorPath field for reporting the disallowed export path
                    if (errorList != null)
                        errorList.Add(this);
                    return false;
                }

                // Without an overwrite callback an existing file is never replaced, and the call
                // reports failure.
                if (queryExportOverwrite == null)
                    return false;
                
                // The callback receives the bare file name and the full path.
                bool overwrite = queryExportOverwrite(Path.GetFileName(fullpath), fullpath);
                
                // A declined overwrite returns true: the file is treated as handled although
                // nothing is written.
                if (overwrite == false)
                    return true;
            }

            return mOriginalBinary.Export(fullpath, mContainer, ref fullPathTooLong, ref dirNameTooLong, ref invalidName);
        }

        /// <summary>
        /// Prefers the stored rendered pages. Their extension is taken from the name with its
        /// extension changed to .png, so "report.docx" gives ".png". Otherwise a viewer is built
        /// from the original stream when its name is supported, and null is returned when neither
        /// works.
        /// </summary>
        public DocViewer GetDocViewer()
        {
            if (mRenderedBinaries.HasFileData())
            {
                DocViewer dv = DocViewer.Create(mRenderedBinaries.GetStreams(this.mContainer), Path.GetExtension(Path.ChangeExtension(mName, ".png")));
                return dv;
            }

            //There is no rendered version from the RMC files, try to regenerate
            if (DocViewer.IsSupported(mName))
            {
                return DocViewer.Create(mOriginalBinary.GetStream(this.mContainer), mName);
            }
            return null;
        }

        /// <summary>
        /// The page number is used only for the rendered version, where it is clamped to the
        /// available pages. The original has a single stream.
        /// </summary>
        public System.IO.Stream GetStream(bool getRenderedVersion, int page)
        {
            if (getRenderedVersion)
                return mRenderedBinaries.GetStream(this.mContainer, page);
            else
                return mOriginalBinary.GetStream(this.mContainer);
        }
        public System.IO.Stream GetStream(bool getRenderedVersion)
        {
            if (getRenderedVersion)
                return mRenderedBinaries.GetStream(this.mContainer, 0);
            else
                return mOriginalBinary.GetStream(this.mContainer);
        }

        /// <summary>
        /// Returns null when the original is asked for, since only rendered pages come as a set.
        /// </summary>
        public Stream[] GetRenderedStreams(bool getRenderedVersion)
        {
            if (getRenderedVersion)
                return mRenderedBinaries.GetStreams(this.mContainer);
            else
                return null;
        }

        public void RemoveOriginal()
        {
            mOriginalBinary.Remove();
        }

        public void RemoveRendered()
        {
            mRenderedBinaries.Remove();
        }

        public bool RestoreOriginal()
        {
            return mOriginalBinary.Restore();
        }

        public bool RestoreRendered()
        {
            return mRenderedBinaries.Restore();
        }

        
        private void UpdateMask()
        {
			mRightsProfileMask.SetFieldMask(RightsFieldID.EXPORT, false);
        }

		public RMCMultiFileNode()
		{       
        	 
		}

		/// <summary>
		/// At least one of the original path or the rendered paths must be given. Both binaries are
		/// still built, so a null rendered array gives a rendered binary in NULL state, marked
		/// removed.
		/// </summary>
		public RMCMultiFileNode(string sourcepath, string[] sourcepathsrendered, string name, long fileSize)
		{
            ErrEnum.Assert( sourcepath != null || (sourcepathsrendered != null && sourcepathsrendered.Length > 0), ErrEnum.eType.INVALID_ARGUMENT );
			mOriginalBinary = new RMCFileBinary(sourcepath);
            mRenderedBinaries = new RMCMultiFileBinary(sourcepathsrendered);
			ChangeName( name );
			mRightsProfileMask =  new RightsProfileMask( pRightsSchemaID );
			mFileSize = fileSize;
		}
	
        public override string pSerialName { get { return "TELVILIO.RMCMultiFileNode"; } }
        public override RightsProfileMask pRightsProfileMask { get { return mRightsProfileMask; } }

		#region Required RMCElement overrides

		public override RightsSchemaID pRightsSchemaID { get { return RightsSchemaID.FILE; } }
        
		/// <summary>
		/// The sum of both encrypted lengths, covering the same two binaries WriteFileDataSection
		/// writes.
		/// </summary>
		public override long GetDataSectionSize()
		{
			return mOriginalBinary.GetTransformedLength(pContainer) + mRenderedBinaries.GetTransformedLength(pContainer);
		}

		// these methods apply to RMCElements are require filesize and filepath to be set
		public bool TryWriteBinaryData()
		{
			return mOriginalBinary.TryWriteBinaryData();
		}

		public override void WriteFileDataSection(Stream inStream, Stream outStream)
		{
            // Both binaries write one after the other to the same output stream, original first.
            // The offsets they record reflect that order.
            mOriginalBinary.WriteBinaryData(mContainer, inStream, outStream);
            mRenderedBinaries.WriteBinaryData(mContainer, inStream, outStream);
		}
		#endregion		
       
		#region ISerializable Members

		protected RMCMultiFileNode(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base( serializationInfo, streamingContext )
		{
            // The two binaries are restored under the names that GetObjectData writes.
            mOriginalBinary = (RMCFileBinary)serializationInfo.GetValue("Original", typeof(RMCFileBinary));
            mRenderedBinaries = (RMCMultiFileBinary)serializationInfo.GetValue("Rendered", typeof(RMCMultiFileBinary));
		}

		public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			base.GetObjectData( serializationInfo, streamingContext );
			serializationInfo.FullTypeName = pSerialName;
            serializationInfo.AddValue("Original", mOriginalBinary);
            serializationInfo.AddValue("Rendered", mRenderedBinaries);
		}
		#endregion

		public override void OnRemoveThisElement()
		{
			base.OnRemoveThisElement();
			// The recorded size is handed back to the container after the base removal has run.
			mContainer.ReleaseFileSize( mFileSize );
		}

		/// <summary>
		/// Hashes the original's bytes, then every rendered page's bytes, into the same writer, so
		/// this order decides the hash.
		/// </summary>
		public void WriteHashData(BinaryWriter binWriter)
		{
            mOriginalBinary.WriteHashData(mContainer, binWriter);
            mRenderedBinaries.WriteHashData(mContainer, binWriter);
		}

	}
}
