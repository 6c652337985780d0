#region Using Directives
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;

using ZalraRio;	// Object model layer for the ZalraRio
using TELVILIO;		// import serialization layer
#endregion

namespace TELVILIO
{
	#region RMContainerAPIs
	[Serializable()]
	public partial class RMContainer : ISerializable, iSerial, IEnumerable
	{
		#region APIs

		public class APIs
		{
			protected RMCFilesAPI mFileAPI;
			public RMCFilesAPI pFileAPI { get { return mFileAPI; } }

			//-------------------------------------ctor's-----------------------------------
			private APIs()
			{
			}

			public APIs(RMContainer container)
			{
				this.mFileAPI = new RMCFilesAPI(container);
			}
		}
		#endregion //APIs

		#region MultiMethodAPIs
		public RMCFormatInfo		pRMCFormatInfo;

		protected int				mContainerID;		// unique identifier for this container
		protected System.Collections.IList	mRMCElements = new LinkedList();

		protected DateTime			mTimeCreated = DateTime.Now;

		protected RMContainer.Partitions		mPartitions;		// These are the partitions which represent this container.

		protected RMCAuthor			mAuthor;			// who this file gets attributed to
		public string				pOriginalAuthor;// display name, not used for anything internal

		// file size limit bookkeeping
		private long mCurrentFileSize = 0;			// sum of all sizes of FileEntry's.

		// The Author List contains the user emails to which the container will let the author choose between
		// as the owner of the container
		protected System.Collections.IList mAuthorAliasList;
		
		// The Key Holder List comes with the container.  It contains the key holders (things that can open it up)
		// that were specified by the author when building the container.
		protected System.Collections.IList mKeyHolderList = null;	// reference
		protected bool mAllowServerKey = false;

		protected string mOriginalFileName;

		protected iSymmetricKey mSymmetricKey;
		public static EnumRemappingContext pEnumRemappingContext
		{
			get { return mEnumRemappingContext; }
		}

		private static EnumRemappingContext mEnumRemappingContext;
		protected APIs mAPIs;

		//-----------------
		// public props
		//-----------------
		public int pContainerID { get { return mContainerID; } }

		public System.Collections.IList pRMCElements { get { return mRMCElements; } }

		public RMContainer.Partitions pPartitions { get { return mPartitions; } }

		public RMCAuthor pAuthor
		{ 
			get { return mAuthor; }
			set { mAuthor = value; }
		}

		public System.Collections.IList pAuthorAliasList
		{
			get
			{
				if (mAuthorAliasList == null)
				{
					ZalraRio.LicenseClientAPI.pSingle.UpdateAliases();

					System.Collections.ArrayList aliasList = new System.Collections.ArrayList();
					foreach (string name in ZalraRio.LicenseClientAPI.pSingle.pValidAliasNames)
					{
						aliasList.Add(name);
					}
					return aliasList;
				}
				else
					return mAuthorAliasList;
			}
		}

		public System.Collections.IList pKeyHolderList
		{ 
			get { return mKeyHolderList; }
			set { mKeyHolderList = value; }
		}

		public System.DateTime pTimeCreated { get { return mTimeCreated; } }

		public bool pAllowServerKey 
		{ 
			get { return mAllowServerKey; } 
			set { mAllowServerKey = value; }
		}


	
		public string pOriginalFileName
		{
			get { return mOriginalFileName; }
			set { mOriginalFileName = value; }
		}
			
		public iSymmetricKey pSymmetricKey
		{ 
			get { return mSymmetricKey; }
			set { mSymmetricKey = value; }
		}

		public APIs pAPIs { get { return mAPIs; } }
		public RMCFilesAPI pFileAPI { get { return mAPIs.pFileAPI; } }
		#endregion // MultiMethodAPIs	

		#region Indivisible
		public RMContainer()
		{
		}

		//-----------------
		// public methods
		//-----------------
		public void AddElement(RMCElement element)
		{
			element.SetContainer(this);
			pRMCElements.Add(element);

			// this will cause the elem to be added to the various alias Groups, as long as its not a root or child thereof
			if (element.pAuthor != null)
			{
				pPartitions.pRights.AffirmRightsFilters(element);
			}
		}



		public long AllocFileSize(long size)
		{
			if (!LicenseClientAPI.pSingle.IsLimited())
				return 0; // 0 means no allocation necessary

			long sizeLimit = LicenseClientAPI.pSingle.GetFileSizeLimitInBytes();
			if (mCurrentFileSize + size > sizeLimit)
			{
				return -1; // fail;
			}
			mCurrentFileSize += size;
			return size;
		}

		static public RMContainer CreateNewContainer(string authorName)
		{
			// open a new container
			RMContainer targetContainer = new RMContainer();
			targetContainer.OpenNewContainer(authorName);

			return targetContainer;
		}

		// The session key list is used to associate user qualifiers with a session key.
		public SessionKeyUserList CreateSessionKeyUserList()
		{
			SessionKeyUserList list = new SessionKeyUserList(this.pSymmetricKey);

			System.Collections.IList recipList = new System.Collections.ArrayList();
			this.pPartitions.pRights.EnumerateRecipientsByName(recipList);

			foreach (string recipName in recipList)
			{
				UserQualifier userQualifier = new UserQualifier(recipName);
				list.AddQualifier(userQualifier);
			}
			return list;
		}

		private long GetDataSectionSize()
		{
			long size = 0;
			foreach (RMCElement element in this)
			{
				size += element.GetDataSectionSize();
			}
			return size;
		}

		public int GetUniqueElementID()
		{
			return this.pRMCElements.Count;
		}

		public System.IO.Stream OpenOriginalFile()
		{
			ErrEnum.Assert(this.pOriginalFileName != null);
			return System.IO.File.Open(this.pOriginalFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
		}

		private void OpenNewContainer(string authorName)
		{
			// every new container should refresh time
			RMCTimeMgr.pSingle.UseInternetTime(false);

			this.mContainerID = CreateRandomValue();
			this.mAllowServerKey = true;

			// specific params on a algorithm specific basis
			mSymmetricKey = TaceoLibPrefs.pSingle.pCryptoPrefs.CreateSymmetricKey();
			mSymmetricKey.GenerateParams();

			// the key holders that can open the container
			mKeyHolderList = new System.Collections.ArrayList();

			this.mAPIs = new RMContainer.APIs(this);

			// some concepts are not realizable until we've got the APIs in place
			this.mPartitions = new RMContainer.Partitions(this);

			UserEmailAlias userEmailAlias = LicenseClientAPI.pSingle.GetUserEmailAlias(authorName);
			ErrEnum.Assert(userEmailAlias != null);
			this.SetCurrentAuthor(userEmailAlias);

			// Set the author on everything in the container and give it default permission
			foreach (RMCElement element in ((System.Collections.IEnumerable)(this)))
			{
				element.pAuthor = this.pAuthor;
				this.pPartitions.pRights.AffirmRightsFilters(element);
			}

			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.ADD_KEYFRAMES, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.ADD_RECIPIENTS, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.ADD_RIGHTS_GROUPS, (object)true);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.DELETE, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.DELETE_KEYFRAMES, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.DELETE_RECIPIENTS, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.DISABLE_RIGHTS, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.EDIT_RIGHTS_GROUP, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.ENABLE_RIGHTS, (object)false);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.RENAME, (object)true);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pRights, TimeSpan.Zero, RightsFieldID.VISIBLE, (object)true);
			this.mPartitions.pRights.SetFieldValue(this.mPartitions.pFiles, TimeSpan.Zero, RightsFieldID.LOCAL_TIME, (object)true);

			this.mAuthorAliasList = null;
		}

		private int CreateRandomValue()
		{
			int returnVal = 0;

			byte[] someBytes = new byte[4]; 
			uint maskBit = 0x80000000;

			// just use the most seducive of the encryptors to conjure them up
			System.Security.Cryptography.RNGCryptoServiceProvider provider = new System.Security.Cryptography.RNGCryptoServiceProvider();
			provider.GetBytes(someBytes);
			uint randA = (uint)someBytes[0];
			uint randB = (uint)someBytes[1];
			uint randC = (uint)someBytes[2];
			uint randD = (uint)someBytes[3];

			randA = randA << 24;
			randB = randB << 16;
			randC = randC << 8;
			randD = randA | randB | randC | randD;

			returnVal = Convert.ToInt32(randD & ~maskBit);

			return returnVal;
		}


		public void PrintDebugInfo(TextWriter textWriter)
		{
			textWriter.WriteLine("CURRENT AUTHOR:");
			this.pAuthor.PrintDebugInfo(textWriter);
			textWriter.WriteLine("NODES:");
			this.mPartitions.pRoot.PrintDebugInfo(textWriter, 0);
			textWriter.WriteLine();
		}

		public static TELVILIO.RMContainer ReadFromFile(string filename)
		{
			// every new container should refresh time
			RMCTimeMgr.pSingle.UseInternetTime(false);

			const string enterText = "ReadFromFile ( {0} )";

			ZalraRio.DebugLog.BeginMethodEntry(enterText, filename);

			RMContainer readContainer = null;
			iSymmetricKey sessionKey = null;
			RMCHeader header = null;

			string originalFileName = System.IO.Path.GetFullPath(filename);

			Stream inStream = System.IO.File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				ZalraRio.DebugLog.WriteLine("Reading the format issue.");
				// Read the format information anon.
				RMCFormatInfo formatInfo = new RMCFormatInfo();
				formatInfo.ReadFromStream(inStream);
				formatInfo.AssertSupported();

				ZalraRio.DebugLog.WriteLine("Reading the header.");
				header = TELVILIO.SerialMgr.SerialFromStream(inStream) as RMCHeader; // type changes from write key to read key here
				if (header == null)
				{
					ZalraRio.DebugLog.WriteLine("Something was wrong with the header.");
				}
				ErrEnum.Assert((header != null));

				sessionKey = header.GetSessionKey();
				if (sessionKey == null)
				{
					ZalraRio.DebugLog.WriteLine("NO SESSION KEY; CANNOT OPEN CONTAINER.");
					ErrEnum.Assert(false);
				}

				ZalraRio.DebugLog.WriteLine("Skipping buffer data.");
				// this is positioning data that the buffer doesn't need to interpret.			
				SkipBufferData(inStream);

				Stream symStreamReader = sessionKey.CreateSymStreamReader(inStream);
				{
					ZalraRio.DebugLog.WriteLine("Reading in enum remapping context.");
					// anything that knows in advance the type of the enum doesn't need the type
					SerialMgr.pBinder.pDefaultType = typeof(ZalraRio.RightsFieldID);

					mEnumRemappingContext = TELVILIO.SerialMgr.SerialFromStream(symStreamReader) as EnumRemappingContext; // holds enum remappings
					ErrEnum.Assert(mEnumRemappingContext != null);

					// don't default type anything any more, the rest is taken from the remapping context
					SerialMgr.pBinder.pDefaultType = null;

					ZalraRio.DebugLog.WriteLine("Reading in container.");
					readContainer = TELVILIO.SerialMgr.SerialFromStream(symStreamReader) as RMContainer;
					ErrEnum.Assert(readContainer != null);
					readContainer.pRMCFormatInfo = formatInfo;

					readContainer.pAllowServerKey = header.pAllowServerKey;

					ZalraRio.DebugLog.WriteLine("Reading the hash note.");
					HashNote note = TELVILIO.SerialMgr.SerialFromStream(symStreamReader) as HashNote;
					ErrEnum.Assert(note != null);

					ZalraRio.DebugLog.WriteLine("Done reading the stuff.");
				}
			}
			finally
			{
				inStream.Close();
			}

			mEnumRemappingContext = null;

			readContainer.pSymmetricKey = sessionKey;
			readContainer.pKeyHolderList = header.pKeyHolderList;
			readContainer.pOriginalFileName = originalFileName;

			// Refresh and update the author alias list
			readContainer.mAuthorAliasList = new System.Collections.ArrayList();
			readContainer.RefreshAuthorNameMatchList();
			ErrEnum.Assert(readContainer.mAuthorAliasList.Count > 0);

			string firstAlias = readContainer.mAuthorAliasList[0] as string;
			UserEmailAlias userEmailAlias = LicenseClientAPI.pSingle.GetUserEmailAlias(firstAlias);
			ErrEnum.Assert(userEmailAlias != null);

			readContainer.SetCurrentAuthor(userEmailAlias);

			ZalraRio.DebugLog.EndMethodEntry();

			return readContainer;
		}

		public void RefreshAuthorNameMatchList()
		{
			if (mAuthorAliasList != null)
			{
				this.mAuthorAliasList.Clear();

				// enumerate all RIGHTS groups that match the local license client list
				// just stuff them in the author alias list
				this.pPartitions.pRights.EnumerateRecipientsByNameMatch(this.mAuthorAliasList, LicenseClientAPI.pSingle.pValidAliasNames);
			}
		}

		public void ReleaseFileSize(long size)
		{
			if (size <= 0) return;

			ErrEnum.Assert(size <= mCurrentFileSize);
			mCurrentFileSize -= size;
		}

		public void RemoveElement(RMCElement element)
		{
			element.OnRemoveThisElement();
			foreach (RMCElement e in mRMCElements)
			{
				if (e != element)
				{
					e.OnRemoveOtherElement(element);
				}
			}

			if (element.pAuthor != null && element.pHasRights)
			{
				pPartitions.pRights.RemoveRightsFilters(element);
			}

			element.ChangeParent(null);
			pRMCElements.Remove(element);
			element.pContainer = null;
		}

		public void SetCurrentAuthor(UserEmailAlias emailAlias)
		{
			string newEmailStr = emailAlias.pCertifiedUser.pEmailAddress;
			ErrEnum.Assert(pAuthorAliasList.Contains(newEmailStr));

			// nothing to do if the author is the same
			if (mAuthor != null && string.Compare(this.mAuthor.pEmailAddress, newEmailStr) == 0)
			{
				return;
			}

			this.mAuthor = new RMCAuthor(this, emailAlias.pCertifiedUser);

			// if the rights list doesn't have an entry for the author's email, it will
			// evaluate to empty (no rights).  We need to fix this because the author should
			// have All rights.

			// make sure that all the elements have filters with the new alias distinguished on them

			this.mAuthor.RebuildGroupMembership();

			if (this.mAuthor.pRightsGroupList.Count == 0)
			{
				this.pPartitions.pRights.AddRecipient(newEmailStr, false);
				this.mAuthor.AddGroup(this.pPartitions.pRights);
			}
		}


		public static void SkipBufferData(Stream stream)
		{
			BinaryReader binReader = new BinaryReader(stream);
			long dataStart = binReader.ReadInt64();
			stream.Seek(dataStart, SeekOrigin.Begin);
		}

		public void WriteFileDataSection(System.IO.Stream inStream, System.IO.Stream outStream)
		{
			long dataSize = GetDataSectionSize();

			ProgressMgr.pSingle.BeginWork(dataSize, dataSize >> 8);

			BinaryWriter binWriter = new BinaryWriter(outStream);

			// reserve room for the end position, written back once the data is out
			long dataPos = outStream.Position;
			binWriter.Write((long)0);

			foreach (RMCElement element in this)
			{
				element.WriteFileDataSection(inStream, outStream);
			}

			long endPos = outStream.Position;
			outStream.Seek(dataPos, SeekOrigin.Begin);
			binWriter.Write((long)endPos);
			outStream.Seek(endPos, SeekOrigin.Begin);

			ProgressMgr.pSingle.FinishWork();
		}

		public void WriteToFile(string filename, bool allowServerKey)
		{
			System.IO.Stream originalFile = null;
			System.IO.Stream rmcStream = null;
			System.IO.Stream symStreamWriter = null;

			string finalFileName = System.IO.Path.GetFullPath(filename);
			string tempFilename = System.IO.Path.GetTempFileName();
			bool written = false;

			try
			{
				// open an input stream for the old version's file data
				if (System.IO.File.Exists(this.mOriginalFileName))
				{// a none service based file operation
					originalFile = System.IO.File.Open(this.mOriginalFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
				}
				else
				{
					originalFile = null;
				}

				rmcStream = System.IO.File.Open(tempFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write);

				// just throw the format info in anon
				RMCFormatInfo formatInfo = new RMCFormatInfo();
				formatInfo.WriteToStream(rmcStream);

				RMCHeader header = new RMCHeader(this, allowServerKey);

				// write the header
				TELVILIO.SerialMgr.SerialToStream(header, rmcStream);

				// write the file data unencrypted by the session key
				WriteFileDataSection(originalFile, rmcStream);

				// the stream from the symstream is an encrypting stream.  It needs to have a *non-encrypting*
				// stream alread available to it.
				symStreamWriter = mSymmetricKey.CreateSymStreamWriter(rmcStream);

				// write out the enum remapping context that's used to remap data that deals with
				// enums (like RightsFieldID), because the value of the enum has to get stored in the file.

				// WARNING should always insert enum remapping into a streaming context before any of the
				// serialized data that will need the enum remapping arises.
				EnumRemappingContext remapCtxt = new EnumRemappingContext();
				remapCtxt.RegisterEnum(RightsFieldMgr.RightsFieldIDEnumName);
				TELVILIO.SerialMgr.SerialToStream(remapCtxt, symStreamWriter);

				// free it up so it can reinit on the other side
				remapCtxt = null;

				// write out the container data
				TELVILIO.SerialMgr.SerialToStream(this, symStreamWriter);

				// small hash note to check the validity of the hash system itself
				HashNote note = new HashNote();
				TELVILIO.SerialMgr.SerialToStream(note, symStreamWriter);
				written = true;
			}
			finally
			{
				if (symStreamWriter != null)
				{
					symStreamWriter.Close();
				}
				if (rmcStream != null)
				{
					rmcStream.Close();
				}
				if (originalFile != null)
				{
					originalFile.Close();
				}

				// a failed write leaves the target as it was
				if (!written)
				{
					System.IO.File.Delete(tempFilename);
				}
				else
				{
					System.IO.File.Delete(finalFileName);
					try
					{
						System.IO.File.Move(tempFilename, finalFileName);
					}
					catch
					{
						throw new Exception("Error!");
					}
					this.mOriginalFileName = finalFileName;			// need this so we don't stomp ourselves based on old name
				}
			}
		}
		#endregion // Indivisible

		#region RequiredSerialization
		public string pSerialName
		{
			get { return "TELVILIO.RMContainer"; }
		}

		protected RMContainer(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			pOriginalAuthor = serializationInfo.GetString("OriginalAuthor");
			mContainerID = serializationInfo.GetInt32("ID");
			mRMCElements = (LinkedList)serializationInfo.GetValue("Elems", typeof(LinkedList));
			mTimeCreated = serializationInfo.GetDateTime("TimeCreated").ToLocalTime();
			mPartitions = (RMContainer.Partitions)serializationInfo.GetValue("Parts", typeof(RMContainer.Partitions));
			mCurrentFileSize = serializationInfo.GetInt64("FileSize");
			mAPIs = new RMContainer.APIs(this);
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("OriginalAuthor", pOriginalAuthor);
			serializationInfo.AddValue("ID", mContainerID);
			serializationInfo.AddValue("Elems", mRMCElements);
			serializationInfo.AddValue("TimeCreated", mTimeCreated.ToUniversalTime());
			serializationInfo.AddValue("Parts", mPartitions);
			serializationInfo.AddValue("FileSize", mCurrentFileSize);
		}
		#endregion // RequiredSerialization

		public IEnumerator GetEnumerator()
		{
			return pRMCElements.GetEnumerator();
		}
	}
	#endregion // RMContainerAPIs

}
