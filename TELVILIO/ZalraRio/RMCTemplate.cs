/*
 * Builds rights-managed containers from a mail message and reads existing ones back. A template
 * subclass chooses the recipients' rights. The base class creates or adopts a container, imports
 * the main message and its attachments, adds recipients and lays out time-based access. CreateRMC
 * or SetRMC must run before the other instance methods, since those use mContainer and
 * mRecipientGroup, and SaveRMC writes the result. The static helpers open a container file and
 * turn it into a rights summary, a thread list, HTML or exported files, while a singleton manager
 * hands out fresh template copies by name.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Subclasses supply a display name, a Create that returns a new instance of their own type,
	/// and SetRights; both fields stay null until CreateRMC or SetRMC assigns them.
	/// </summary>
	public abstract class aRMCTemplate
	{
		protected RMContainer		mContainer;
		/// <summary>
		/// Group that AddRecipients fills and that SetRights and SetTimingRights write rights into.
		/// </summary>
		protected RMCRightsGroupNode	mRecipientGroup;

		public abstract string pName { get; }
		public abstract aRMCTemplate Create();
		public RMContainer pContainer { get { return mContainer; } }
		/// <summary>
		/// Flags passed to Import for each attachment; every subclass shown returns the same
		/// combination as this default.
		/// </summary>
		public virtual RMCFilesAPI.eFileFlags pAttachmentImportFlags
		{
			get { return RMCFilesAPI.eFileFlags.PREFER_RENDERED | RMCFilesAPI.eFileFlags.ORIGINAL; }
		}
		public virtual bool pShouldCheckForUnrenderableFiles { get { return true; } }

		/// <summary>
		/// Adds a folder named folderName under the file root and imports each attachment into it;
		/// when Import returns null the name is appended to the caller's unrenderable list, which
		/// is not cleared first, so the caller sees only the failures added here plus whatever it
		/// already held.
		/// </summary>
		public virtual      void AddAttachments( string folderName, IList attachments, IList unrenderable )
		{
			DebugLog.BeginMethodEntry("aRMCTemplate.AddAttachments");
			RMCElement fileFolder = new RMCFolderNode(folderName);
			mContainer.pAPIs.pFileAPI.GetRoot().AddChild( fileFolder );
			foreach( string fileName in attachments )
			{
				DebugLog.WriteLine(DateTime.Now.ToShortTimeString() + ": About to print: " + fileName );

				RMCElement file = mContainer.pAPIs.pFileAPI.Import( fileFolder, fileName, pAttachmentImportFlags, null, null );
				if( null == file )
				{
					DebugLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Finished printing: " + fileName + ". File was unrenderable" );
					unrenderable.Add( fileName );
				}
				else
					DebugLog.WriteLine(DateTime.Now.ToShortTimeString() + ": Finished printing: " + fileName + ". File was renderable");
			}
			DebugLog.EndMethodEntry();
		}

		/// <summary>
		/// Cuts the text between the end of the opening body tag and the last closing body tag; the
		/// tag search runs on a lowercased copy so case does not matter. Example:
		/// "&lt;HTML&gt;&lt;BODY bgcolor=x&gt;Hi&lt;/BODY&gt;&lt;/HTML&gt;" finds '&gt;' at 21 and
		/// "&lt;/body&gt;" at 24, giving the substring from 22 of length 2, "Hi".
		/// </summary>
		public static string TrimOutBodyText( string fullhtml )
		{
			string html = fullhtml.ToLower();
			int worksingidx = html.IndexOf("<body");
			if( worksingidx != -1 )
				worksingidx = html.IndexOf(">", worksingidx);
			if( worksingidx == -1 )
				worksingidx = -1;
			//Find start of the </BODY> tag
			int worsendidx = html.LastIndexOf("</body>");
			// Without a closing tag the cut runs to the end; with no body tag either, the start
			// stays -1 and the whole string is returned trimmed.
			if( worsendidx == -1 )
				worsendidx = html.Length;
			string html2 = fullhtml.Substring( worksingidx + 1, worsendidx - ( worksingidx + 1 ) );
			return html2.Trim();
		}

		/// <summary>
		/// A null html becomes empty so TrimOutBodyText can lower it; nothing is added when
		/// filename is null or empty, and the oldThread list goes into the threading node
		/// unchanged.
		/// </summary>
		public virtual      void AddMainMessage( string filename, string html, ArrayList oldThread )
		{
			if( null == html )
				html = String.Empty;

			html = TrimOutBodyText( html );
			if( null != filename && 0 < filename.Length )
			{
				RMCElement el = mContainer.pAPIs.pFileAPI.Import( filename, RMCFilesAPI.eFileFlags.PREFER_RENDERED | RMCFilesAPI.eFileFlags.ORIGINAL, null, null );
				// The imported element is taken out of the container again, and its paths, name
				// and size are carried by the threading node added to the root below.
				mContainer.RemoveElement( el );
				RMCFileNode file = el as RMCFileNode;
				RMCMultiFileNode multi = el as RMCMultiFileNode;
				RMCThreadingNode thread = null;
				// An element that is neither a single nor a multi file node leaves thread null,
				// which is then passed to AddChild.
				// A body that was not rendered has no rendered path, and so no rendered pages.
				if( null != file)
					thread = new RMCThreadingNode(html, oldThread, file.pFilePath,
						null == file.pRenderedPath ? null : new string[]{file.pRenderedPath}, file.pName, file.pFileSize);
				else if (null != multi)
					thread = new RMCThreadingNode(html, oldThread, multi.pFilePath, multi.pRenderedPaths, multi.pName, multi.pFileSize);
				mContainer.pAPIs.pFileAPI.GetRoot().AddChild(thread);
			}
		}

		/// <summary>
		/// Needs mRecipientGroup set by CreateRMC or SetRMC; both lists are enumerated, so neither
		/// may be null, and bcc entries differ only by the true flag.
		/// </summary>
		public virtual      void AddRecipients( IList recipientList, IList bccRecipientList )
		{
			ErrEnum.Assert(null != mRecipientGroup );
			foreach( string recipient in recipientList )
				mRecipientGroup.AddRecipient( recipient, false );
			foreach( string recipient in bccRecipientList )
				mRecipientGroup.AddRecipient( recipient, true );
		}

		/// <summary>
		/// Starts a new container for the author, renames the rights partition to the author group
		/// name and keeps the group returned by AffirmRightsGroup as the recipient group.
		/// </summary>
		public virtual      void CreateRMC( string authorName, string authorGroupName, string recipientGroupName )
		{
			mContainer = RMContainer.CreateNewContainer( authorName );
			mContainer.pPartitions.pRights.ChangeName( authorGroupName );
			mRecipientGroup = mContainer.pPartitions.pRights.AffirmRightsGroup( recipientGroupName );
		}

		public virtual      void SaveRMC( string filename, bool allowServerKey )
		{
			mContainer.WriteToFile( filename, allowServerKey );
		}

		/// <summary>
		/// Base templates change no rights; each subclass sets export, print and view on the
		/// recipient group.
		/// </summary>
		public virtual void SetRights()
		{}

		/// <summary>
		/// Adopts an existing container and group passed as plain objects; both must cast to the
		/// expected types or the assertions fail.
		/// </summary>
		public virtual      void SetRMC( object container, object recipientGroup )
		{
			mContainer = container as RMContainer;
			ErrEnum.Assert( null != mContainer );
			mRecipientGroup = recipientGroup as RMCRightsGroupNode;
			ErrEnum.Assert( null != mRecipientGroup );
		}

		/// <summary>
		/// Lays out accessibility as offsets from the container's creation time, taking the
		/// container from the recipient group rather than from mContainer.
		/// </summary>
		public virtual      void SetTimingRights( DateTime releaseDate, DateTime expirationDate, string preReleaseSeg,
			string openSeg, string postExpireSeg )
		{
			RMContainer container = mRecipientGroup.pContainer;

			// A release date equal to or before creation takes the else branch, so the container
			// is open from time zero.
			if( releaseDate > container.pTimeCreated )
			{
				// The zero-offset marker is looked up, not created, and used without a null check,
				// so the group must already hold one.
				RightsTimeline.TimeMarker timeMarker = mRecipientGroup.FindTimeMarker( TimeSpan.Zero );
				timeMarker.pName = preReleaseSeg;
				// Access is denied at time zero and granted from the release interval, e.g. a
				// release 3 days after creation puts the open marker at a 3-day TimeSpan.
				mRecipientGroup.SetFieldValue( container.pPartitions.pFiles, TimeSpan.Zero,
					RightsFieldID.RMC_ACCESSIBLE, false );

				TimeSpan interval = releaseDate.Subtract( container.pTimeCreated );
				timeMarker = mRecipientGroup.AffirmTimeMarker( interval );
				timeMarker.pName = openSeg;
				mRecipientGroup.SetFieldValue( container.pPartitions.pFiles, interval,
					RightsFieldID.RMC_ACCESSIBLE, true );
			}
			else
			{
				RightsTimeline.TimeMarker timeMarker = mRecipientGroup.FindTimeMarker( TimeSpan.Zero );
				timeMarker.pName = openSeg;
				mRecipientGroup.SetFieldValue( container.pPartitions.pFiles, TimeSpan.Zero,
					RightsFieldID.RMC_ACCESSIBLE, true );
			}

			// DateTime.MaxValue stands for "no expiry"; any earlier date adds a marker from which
			// access is denied again.
			if( expirationDate < DateTime.MaxValue )
			{
				TimeSpan interval = expirationDate.Subtract( container.pTimeCreated );
				RightsTimeline.TimeMarker timeMarker = mRecipientGroup.AffirmTimeMarker( interval );
				timeMarker.pName = postExpireSeg;
				mRecipientGroup.SetFieldValue( container.pPartitions.pFiles, interval,
					RightsFieldID.RMC_ACCESSIBLE, false );
			}
		}

		/// <summary>
		/// Opens the container file into a new editor; any exception during opening yields null
		/// instead of a half-opened editor.
		/// </summary>
		public static RMCEditor GetECCFromString( string filename )
		{
			RMCEditor editor = new RMCEditor();
			try
			{
				editor.OpenContainer( filename );
			}
			catch( System.Net.WebException )
			{ return null; }
			catch( UnauthorizedAccessException )
			{ return null; }
			catch( ErrEnum )
			{ return null; }
			catch( TaceoException.ThisECCIsTooOld )
			{ return null; }
			catch( TaceoException.ThisECCIsTooNew )
			{ return null; }
			catch( Exception )
			{ return null; }

			bool useInternetTime = false;
			// Example: groups with 1 and 3 markers give true, because 3 exceeds 1; groups with
			// only 1 marker each leave it false.
			foreach( RMCRightsGroupNode rightsGroup in editor.pContainer.pAuthor.pRightsGroupList )
				useInternetTime |= ( 1 < rightsGroup.pTimeMarkers.Count );

			// Internet time is only requested when some group has more than one time marker and
			// the author lacks the LOCAL_TIME right; the owner's group holds it and keeps local
			// time even for timed containers.
			useInternetTime &= false == editor.pContainer.pAuthor.IsPermitted( editor.pContainer.pPartitions.pFiles,
				RightsFieldID.LOCAL_TIME, true, false );

			RMCTimeMgr.pSingle.UseInternetTime( useInternetTime );

			return editor;
		}

		/// <summary>
		/// Returns empty when there is no editor or container and "None" when access is refused;
		/// otherwise one segment per group, each followed by a space.
		/// </summary>
		public static string GetRightsStringFromECC( RMCEditor editor )
		{
			if( null != editor && null != editor.pContainer )
			{
				// The summary needs valid time as well as access to the container; without either it
				// shows "None".
				if( RMCTimeMgr.pSingle.pIsValid && editor.pContainer.pAuthor.IsPermitted(
					editor.pContainer.pPartitions.pFiles, RightsFieldID.RMC_ACCESSIBLE, true, false ))
				{
					System.Text.StringBuilder rightsStr = new System.Text.StringBuilder();
					foreach( RMCRightsGroupNode rightsGroup in editor.pContainer.pAuthor.pRightsGroupList )
					{
						// Groups with any other marker count contribute only the trailing space.
						switch( rightsGroup.pTimeMarkers.Count )
						{
							case 1:		rightsStr.Append( rightsGroup.GetFirstTimeMarker().pName ); break;
							case 2:
								// With two markers, access allowed at zero means the second marker
								// is an expiry; otherwise it is a release.
								if( rightsGroup.GetRightsFilter( editor.pContainer.pPartitions.pFiles, TimeSpan.Zero ).
									IsPermitted( RightsFieldID.RMC_ACCESSIBLE, true ) )
								{
									rightsStr.Append( rightsGroup.GetFirstTimeMarker().pName );
									rightsStr.Append(" - Expires on ");
								}
								else
								{
									rightsStr.Append( rightsGroup.GetFinalTimeMarker().pName );
									rightsStr.Append(" - Begins on ");
								}
								rightsStr.Append( editor.pContainer.pTimeCreated.
									Add( rightsGroup.GetFinalTimeMarker().pTime ).ToShortDateString() );
								break;
							// Three markers are read as pre-release, release and expiry: the
							// middle marker names the segment. Example: release 3 days and expiry
							// 10 days after creation print "openSeg - creation+3 days to
							// creation+10 days".
							case 3:
								RightsTimeline.TimeMarker timeMarker = rightsGroup.GetFirstTimeMarker().pNextMarker;
								rightsStr.Append( timeMarker.pName );
								rightsStr.Append( " - " );
								rightsStr.Append( editor.pContainer.pTimeCreated.Add( timeMarker.pTime ).ToShortDateString() );
								rightsStr.Append(" to ");
								rightsStr.Append( editor.pContainer.pTimeCreated.
									Add( rightsGroup.GetFinalTimeMarker().pTime ).ToShortDateString() );
								break;
						}
						rightsStr.Append(" ");
					}
					return rightsStr.ToString();
				}
				else
					return "None";
			}
			else
				return String.Empty;
		}

		/// <summary>
		/// Looks only at direct children of the file partition and returns the stored thread list
		/// of the first threading node; every refusal or absence yields a new empty list, never
		/// null.
		/// </summary>
		public static ArrayList GetThreadFromECC( RMCEditor editor )
		{
			if( null != editor && null != editor.pContainer )
			{
				if( RMCTimeMgr.pSingle.pIsValid && editor.pContainer.pAuthor.IsPermitted(
					editor.pContainer.pPartitions.pFiles, RightsFieldID.RMC_ACCESSIBLE, true, false ) )
				{
					foreach( RMCElement rmcEl in editor.pContainer.pPartitions.pFiles.pChildren )
					{
						RMCThreadingNode thread = rmcEl as RMCThreadingNode;
						if( null != thread )
						{
							// Only the first threading node is examined; if its contents may not
							// be exported the loop stops without looking further.
							if( editor.pContainer.pAuthor.IsPermitted( thread,
								RightsFieldID.EXPORT, true, false ))
								return thread.pThread;
							else
								break;
						}
					}
				}
			}
			//In case of failure just return an empty ArrayList
			return new ArrayList();
		}

		/// <summary>
		/// Exports every file into a folder named by container ID under the internet cache; if that
		/// folder already exists its path is returned without exporting again. Unlike the other
		/// readers, it does not check the time manager's pIsValid.
		/// </summary>
		public static string ExtractElementsFromECC( RMCEditor editor )
		{
			//We want all of the attached docs now so we can show them.
			if( ( null == editor ) || ( null == editor.pContainer ) )
				return String.Empty;

			if( false == editor.pContainer.pAuthor.IsPermitted(
				editor.pContainer.pPartitions.pFiles, RightsFieldID.RMC_ACCESSIBLE, true, false ) )
				return String.Empty;

			string tempDir = System.Environment.GetFolderPath( Environment.SpecialFolder.InternetCache ) +
				System.IO.Path.DirectorySeparatorChar + "DortalixMails" + System.IO.Path.DirectorySeparatorChar + editor.pContainer.pContainerID;
			if( System.IO.Directory.Exists( tempDir ) )
				return tempDir;
			System.IO.Directory.CreateDirectory( tempDir );

			ArrayList dummylist = new ArrayList();
			bool stripSRT = false, flatten = false;
			string errMsg = string.Empty;
			editor.pContainer.pFileAPI.Export( null, tempDir, /*All Files*/ dummylist,
				null, ref stripSRT, ref flatten, ref errMsg );

			return tempDir;
		}

		/// <summary>
		/// Returns an access message, the first threading node's HTML body, or a denial or failure
		/// text; null only when no threading node is found, and pIsValid is not consulted.
		/// </summary>
		public static string GetThreadHTMLFromECC( RMCEditor editor )
		{
			if( null != editor && null != editor.pContainer )
			{
				if( false == editor.pContainer.pAuthor.IsPermitted( editor.pContainer.pPartitions.pFiles,
					RightsFieldID.RMC_ACCESSIBLE, true, false ) )
				{
					return "You do not have access to the contents of this container at this time.";
				}
				RMCThreadingNode threadNode = null;
				foreach( RMCElement rmcEl in editor.pContainer.pPartitions.pFiles.pChildren )
				{
					threadNode = rmcEl as RMCThreadingNode;
					if( null != threadNode )
						break;
				}
				if( null == threadNode )
					return null;

				if( editor.pContainer.pAuthor.IsPermitted( threadNode,
					RightsFieldID.EXPORT, true, false ))
					return threadNode.pHTMLBody;
				else
					return Blather.String( "OLAddinThreadDenyMessage" );
			}
			else
				return Blather.String( "OLAddinThreadFailMessage" );
		}
	}

	/// <summary>
	/// Default template: recipients may view but neither export nor print.
	/// </summary>
	public class RMCViewOnlyTemplate : aRMCTemplate
	{
		public override string pName { get { return "View Only"; } }

		public override aRMCTemplate Create() { return new RMCViewOnlyTemplate(); }
		public override void SetRights()
		{
			mRecipientGroup.SetFieldValue( RightsFieldID.EXPORT, false );
			mRecipientGroup.SetFieldValue( RightsFieldID.PRINT, false );
			mRecipientGroup.SetFieldValue( RightsFieldID.VIEWABLE, true );
		}
	}

	public class RMCViewAndPrintTemplate : aRMCTemplate
	{
		public override string pName { get { return "View and Print"; } }

		public override aRMCTemplate Create() { return new RMCViewAndPrintTemplate(); }
		public override void SetRights()
		{
			mRecipientGroup.SetFieldValue( RightsFieldID.EXPORT, false );
			mRecipientGroup.SetFieldValue( RightsFieldID.PRINT, true );
			mRecipientGroup.SetFieldValue( RightsFieldID.VIEWABLE, true );
		}
	}

	/// <summary>
	/// Recipients may view, print and export, and the unrenderable-file check is turned off.
	/// </summary>
	public class RMCEncryptOnlyTemplate : aRMCTemplate
	{
		public override bool pShouldCheckForUnrenderableFiles { get { return false; } }
		public override string pName { get { return "Encrypt Only"; } }
		public override RMCFilesAPI.eFileFlags pAttachmentImportFlags
		{
			get { return RMCFilesAPI.eFileFlags.PREFER_RENDERED | RMCFilesAPI.eFileFlags.ORIGINAL; }
		}


		public override aRMCTemplate Create() { return new RMCEncryptOnlyTemplate(); }
		public override void SetRights()
		{
			mRecipientGroup.SetFieldValue( RightsFieldID.EXPORT, true );
			mRecipientGroup.SetFieldValue( RightsFieldID.PRINT, true );
			mRecipientGroup.SetFieldValue( RightsFieldID.VIEWABLE, true );
		}
	}

	/// <summary>
	/// Not registered with the manager, so CreateTemplate("Custom Template") returns null and
	/// CreateCustomTemplate is the way to obtain one.
	/// </summary>
	public class RMCCustomTemplate : aRMCTemplate
	{
		public override bool pShouldCheckForUnrenderableFiles { get { return false; } }
		public override string pName { get { return "Custom Template"; } }
		public override RMCFilesAPI.eFileFlags pAttachmentImportFlags
		{
			get { return RMCFilesAPI.eFileFlags.PREFER_RENDERED | RMCFilesAPI.eFileFlags.ORIGINAL; }
		}


		public override aRMCTemplate Create() { return new RMCCustomTemplate(); }
		public override void SetRights()
		{
			mRecipientGroup.SetFieldValue( RightsFieldID.EXPORT, false );
			mRecipientGroup.SetFieldValue( RightsFieldID.PRINT, false );
			mRecipientGroup.SetFieldValue( RightsFieldID.VIEWABLE, true );
		}
		/// <summary>
		/// The export flag is stored as the EXPORT right.
		/// </summary>
		public void SetRights( bool view, bool print, bool export )
		{
			mRecipientGroup.SetFieldValue( RightsFieldID.VIEWABLE, view );
			mRecipientGroup.SetFieldValue( RightsFieldID.PRINT, print );
			mRecipientGroup.SetFieldValue( RightsFieldID.EXPORT, export );
		}
	}

	/// <summary>
	/// Singleton whose constructor registers three prototypes keyed by pName, with View Only as the
	/// default.
	/// </summary>
	public class RMCTemplateMgr
	{
		protected aRMCTemplate mDefaultTemplate;
		public static RMCTemplateMgr pSingle { get { return mSingle; } }
		public ICollection pTemplateNames { get { return mTemplates.Keys; } }

		/// <summary>
		/// Unknown names return null; known names return a new instance from Create, so callers
		/// never share the stored prototype.
		/// </summary>
		public aRMCTemplate CreateTemplate( string templateName )
		{
			PortisLibInit.Init();
			if( false == mTemplates.Contains( templateName ) )
				return null;
			else
			{
				aRMCTemplate template = mTemplates[templateName] as aRMCTemplate;
				return template.Create();
			}
		}

		public RMCCustomTemplate CreateCustomTemplate()
		{
			PortisLibInit.Init();
			RMCCustomTemplate template = new RMCCustomTemplate();
			// Create on the new instance yields a second RMCCustomTemplate, so the cast holds.
			return (RMCCustomTemplate) template.Create();
		}

		public aRMCTemplate CreateDefaultTemplate()
		{
			PortisLibInit.Init();
			if( null == mDefaultTemplate )
				return null;
			else
				return mDefaultTemplate.Create();
		}

		/// <summary>
		/// Instance initializers run before the constructor body, so the dictionary exists when the
		/// constructor registers templates.
		/// </summary>
		protected IDictionary		mTemplates = new HybridDictionary();
		private RMCTemplateMgr()
		{
			mDefaultTemplate = new RMCViewOnlyTemplate();
			RegisterTemplate( mDefaultTemplate );
			RegisterTemplate( new RMCEncryptOnlyTemplate() );
			RegisterTemplate( new RMCViewAndPrintTemplate() );
		}
		/// <summary>
		/// A later template with the same pName replaces the earlier entry.
		/// </summary>
		private void RegisterTemplate( aRMCTemplate rmcTemplate )	{ mTemplates[rmcTemplate.pName] = rmcTemplate; }

		static RMCTemplateMgr mSingle = new RMCTemplateMgr();
	}
}
