/*
 * Holds this module's user preferences, such as window and viewer geometry, splitter positions,
 * update scheduling, web proxy settings and "don't show again" flags, and saves and restores them
 * through custom ISerializable code. Callers get one shared instance through pSingle, which asks
 * PrefMgr for it by module name on first use; Reset drops that cached reference. GetObjectData
 * writes every instance field together with a class version number of 3. The deserialization
 * constructor reads the oldest keys directly, reads later optional keys through SerialMgr.GetField
 * with defaults, and checks the stored class version to decide which groups it can read.
 */
namespace ZalraRio
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Runtime.Serialization;

	using TELVILIO;

	[Serializable]
	public class TaceoPrefs : iPrefMgrModule, iSerial, ISerializable
	{
		/// <summary>
		/// Static cache shared by all callers: filled by the first pSingle access and cleared by
		/// Reset.
		/// </summary>
		static TaceoPrefs mSingle = null;

#region Public Columns
		/// <summary>
		/// AnonTracking and TrackingId are read only from version 2 data; older data gets
		/// AnonTracking true and a freshly generated TrackingId.
		/// </summary>
		public bool AnonTracking = true;
		public System.Guid TrackingId = Guid.Empty;
		public bool AllowServerKey = true;
		public Size ApplicationSize = Size.Empty;
		public Point ApplicationLocation = Point.Empty;
		public bool Maximized = false;
		public bool Minimized = false;
		public bool ViewerMode = true;
		public bool WizardMode = true;
		public int Splitter2 = -1;
		public int Splitter3 = -1;
		public int Splitter4 = -1;
		/// <summary>
		/// Saved as a single object under "TaceoState" from version 3 on; data from earlier
		/// versions loads with a new empty table.
		/// </summary>
		public Hashtable TaceoState = new Hashtable();

		public DateTime LastRun = DateTime.MinValue;
		public bool HideNormalModeQuery = false;
		public bool WizardHideNormalQuery = false;
		public bool HideFileModeNotice = false;
		public bool RightsGroupDelete = false;
		public bool NoViewableFiles = false;
		public bool AlertNoRecipients = false;
		public bool KeepOriginal = true;
		public bool KeepRendered = true;

		public Size ViewerSize = Size.Empty;
		public Point ViewerLocation = Point.Empty;
		/// <summary>
		/// The zoom is kept as text rather than a number; data saved before version 1 comes back as
		/// "100%".
		/// </summary>
		public string ViewerZoom = "100%";
		public int ThumbnailSplitter = -1;
		public int SignatureSplitter = -1;
		public int AttachmentSplitter = -1;
		public bool ViewerMaximized = false;
		public bool ViewerMinimized = false;
		public bool ShowThumbnailWindow = true;

		public int  UpdateDays = 7;
		/// <summary>
		/// Holds the integer code behind UpdateRate. The default of 1 means Now, and the raw code
		/// is what gets saved.
		/// </summary>
		protected int updateRate = 1;
		/// <summary>
		/// CurrentBitJob and LastUpdateCheck are read without a version check, so every saved
		/// record must contain these keys.
		/// </summary>
		public Guid CurrentBitJob = Guid.Empty;
		public DateTime LastUpdateCheck = DateTime.MinValue;

		/// <summary>
		/// The first four proxy fields are read only from version 1 data, and username, password
		/// and domain only from version 2; otherwise the constructor assigns the same defaults
		/// shown here.
		/// </summary>
		public bool WebProxyEnabled = false;
		public string WebProxyUri = string.Empty;
		public int WebProxyPort = -1;
		public bool WebProxyUsernameEnabled = false;
		public string WebProxyUsername = string.Empty;
		public string WebProxyPassword = string.Empty;
		public string WebProxyDomain = string.Empty;

        /// <summary>
        /// Both overlay sizes are read through SerialMgr.GetField, so data without these keys keeps
        /// 960.
        /// </summary>
        public int OverlayWidth = 960;
        public int OverlayHeight = 960;


		/// <summary>
		/// These variables represent the values of the various "don't show this message" checkboxes
		/// </summary>
        public bool showGenericConfirmation = true;
        public bool showSaveChanges = true;
        public bool showDeleteSignature = true;
        public bool showSaveSignatureLine = true;
        public bool showSaveSignature = true;
        public bool showSimpleMode = true;
        public bool showReadOnlySave = true;
        /// <summary>
        /// Each flag is saved under a key spelled exactly like its field name, including this one.
        /// Changing either the field name or the key string alone means saved data no longer
        /// matches and loads fall back to true.
        /// </summary>
        public bool showBadEMailAddrerss = true;
        public bool showSaveComplete = true;
        public bool showFileNotRendered = true;
        public bool showNoUpdates = true;
        public bool showRenderPopupWarning = true;

#endregion

#region PrefMgr

		/// <summary>
		/// Name passed to PrefMgr.AffirmModule to find or create this module's instance.
		/// </summary>
		public static string pModuleName
		{
			get { return "Taceo"; }
		}

		public static TaceoPrefs pSingle
		{
			get
			{
				if(mSingle == null)
				{
					// The result is cast straight to TaceoPrefs, so AffirmModule must return an
					// object of this type for the given name and type.
					mSingle = (TaceoPrefs)PrefMgr.pSingle.AffirmModule(pModuleName, typeof(TaceoPrefs));
				}
				return mSingle;
			}
		}

		/// <summary>
		/// DefaultUser is not stored in this class; it reads and writes TaceoLibPrefs, so it takes
		/// no part in this class's serialized data.
		/// </summary>
		public string DefaultUser
		{
			get {return TaceoLibPrefs.pSingle.pDefaultUser; }
			set {TaceoLibPrefs.pSingle.pDefaultUser = value; }
		}
		/// <summary>
		/// Exposes the stored integer code as the AutoUpdater enum; the getter and setter must keep
		/// the same mapping, because the raw code is what gets saved and loaded.
		/// </summary>
		public AutoUpdater.UpdateRate UpdateRate
		{
			get
			{
				// The mapping is 0 for EveryXDays and 1 for Now. Any other stored value,
				// including 2 or an out-of-range number from saved data, reads as Never.
				if (updateRate == 0)
					return AutoUpdater.UpdateRate.EveryXDays;
				else if (updateRate == 1)
					return AutoUpdater.UpdateRate.Now;
				return AutoUpdater.UpdateRate.Never;
			}
			set
			{
				// A value that is none of the three cases leaves updateRate unchanged.
				switch (value)
				{
					case AutoUpdater.UpdateRate.EveryXDays:
                        this.updateRate = 0;
                        break;
					case AutoUpdater.UpdateRate.Now:
                        this.updateRate = 1;
                        break;
					case AutoUpdater.UpdateRate.Never:
                        this.updateRate = 2;
                        break;
				}
			}
		}
		public TaceoPrefs()
		{
		}

		/// <summary>
		/// Only clears the cached reference and saves nothing; the next pSingle access calls
		/// AffirmModule again.
		/// </summary>
		public static void Reset()
		{
			mSingle = null;
		}

		public byte[] SerializeModuleToBytes()
		{
			return SerialMgr.SerialToBytes(this);
		}
		#endregion

		#region iSerial
		/// <summary>
		/// Written as the FullTypeName when saving, and also used as the key that holds the class
		/// version number that the constructor checks.
		/// </summary>
		string pLocalSerialName{get{return "TELVILIO.TaceoPrefs";}}
		public string pSerialName{get{return pLocalSerialName;}}
		/// <summary>
		/// The reads up to LastUpdateCheck have no defaults, and SerializationInfo throws
		/// SerializationException when a named key is missing, so every saved record must carry
		/// them.
		/// </summary>
		protected TaceoPrefs(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			ApplicationSize = (Size)serializationInfo.GetValue("Size", typeof(Size));
			ApplicationLocation = (Point)serializationInfo.GetValue("Loc", typeof(Point));

			Maximized = serializationInfo.GetBoolean("Max");
			Minimized = serializationInfo.GetBoolean("Min");
			WizardMode = serializationInfo.GetBoolean("WizardMode");

			Splitter2 = serializationInfo.GetInt32("S2");
			Splitter3 = serializationInfo.GetInt32("S3");
			Splitter4 = serializationInfo.GetInt32("S4");

			LastRun = serializationInfo.GetDateTime("LastRun");
			HideNormalModeQuery = serializationInfo.GetBoolean("HideNormalModeQuery");
			WizardHideNormalQuery = serializationInfo.GetBoolean("WizardHideNormalQuery");
			HideFileModeNotice = serializationInfo.GetBoolean("HideFileModeNotice");
			RightsGroupDelete = serializationInfo.GetBoolean("RightsGroupDelete");
			NoViewableFiles = serializationInfo.GetBoolean("NoViewableFiles");
			AlertNoRecipients = serializationInfo.GetBoolean("AlertNoRecipients");
			KeepOriginal = serializationInfo.GetBoolean("KeepOriginal");
			KeepRendered = serializationInfo.GetBoolean("KeepRendered");

			ViewerSize = (Size)serializationInfo.GetValue("ViewerSize", typeof(Size));
			ViewerLocation = (Point)serializationInfo.GetValue("ViewerLoc", typeof(Point));
			ViewerMaximized = serializationInfo.GetBoolean("ViewerMax");
			ViewerMinimized = serializationInfo.GetBoolean("ViewerMin");
			
			SignatureSplitter = serializationInfo.GetInt32("SignatureSplitter");
			ThumbnailSplitter = serializationInfo.GetInt32("ThumbnailSplitter");
			AttachmentSplitter = serializationInfo.GetInt32("AttachmentSplitter");

			UpdateDays = serializationInfo.GetInt32("UpdateDays");
			// The raw code is copied without checking; the UpdateRate getter turns any number
			// other than 0 or 1 into Never.
			updateRate = serializationInfo.GetInt32("UpdateRate");
			CurrentBitJob = (Guid)serializationInfo.GetValue("CurrentBitJob", typeof(Guid));
			LastUpdateCheck = serializationInfo.GetDateTime("LastUpdateCheck");

			// NEW PREFERENCES:
			// Data saved before these keys existed keeps the field initializer defaults.
			OverlayWidth = (int)SerialMgr.GetField(serializationInfo, "OverlayWidth", OverlayWidth);
			OverlayHeight = (int)SerialMgr.GetField(serializationInfo, "OverlayHeight", OverlayHeight);

			#region Don't Show Checkboxes
			showGenericConfirmation = (bool)SerialMgr.GetField(serializationInfo, "showGenericConfirmation", showGenericConfirmation);
			showSaveChanges = (bool)SerialMgr.GetField(serializationInfo, "showSaveChanges", showSaveChanges);
			showDeleteSignature = (bool)SerialMgr.GetField(serializationInfo, "showDeleteSignature", showDeleteSignature);
			showSaveSignatureLine = (bool)SerialMgr.GetField(serializationInfo, "showSaveSignatureLine", showSaveSignatureLine);
			showSaveSignature = (bool)SerialMgr.GetField(serializationInfo, "showSaveSignature", showSaveSignature);
			showSimpleMode = (bool)SerialMgr.GetField(serializationInfo, "showSimpleMode", showSimpleMode);
			showReadOnlySave = (bool)SerialMgr.GetField(serializationInfo, "showReadOnlySave", showReadOnlySave);
			showBadEMailAddrerss = (bool)SerialMgr.GetField(serializationInfo, "showBadEMailAddrerss", showBadEMailAddrerss);
			showSaveComplete = (bool)SerialMgr.GetField(serializationInfo, "showSaveComplete", showSaveComplete);
			showFileNotRendered = (bool)SerialMgr.GetField(serializationInfo, "showFileNotRendered", showFileNotRendered);
			showNoUpdates = (bool)SerialMgr.GetField(serializationInfo, "showNoUpdates", showNoUpdates);
			showRenderPopupWarning = (bool)SerialMgr.GetField(serializationInfo, "showRenderPopupWarning", showRenderPopupWarning);
			#endregion

			// Each version block reads only the keys added at that version. For example, data
			// saved as version 1 takes this branch, then the else branches of the version 2 and 3
			// checks, ending with a new TrackingId, ViewerMode true and an empty TaceoState.
			if (SerialMgr.GetClassVersion(pLocalSerialName, serializationInfo) >= 1)
			{
				AllowServerKey = serializationInfo.GetBoolean("AllowServerKey");

				WebProxyUri = serializationInfo.GetString("WebProxyUri");
				WebProxyPort = serializationInfo.GetInt32("WebProxyPort");
				WebProxyEnabled = serializationInfo.GetBoolean("WebProxyEnabled");
				WebProxyUsernameEnabled = serializationInfo.GetBoolean("WebProxyUsernameEnabled");
				ShowThumbnailWindow = serializationInfo.GetBoolean("ShowThumbnailWindow");
				ViewerZoom = serializationInfo.GetString("ViewerZoom");
			}
			else
			{
				AllowServerKey = true;
				WebProxyUri = string.Empty;
				WebProxyPort = -1;
				WebProxyEnabled = false;
				WebProxyUsernameEnabled = false;
				ShowThumbnailWindow = true;
				ViewerZoom = "100%";
			}
			if (SerialMgr.GetClassVersion(pLocalSerialName, serializationInfo) >= 2)
			{
				WebProxyUsername = serializationInfo.GetString("WebProxyUsername");
				WebProxyPassword = serializationInfo.GetString("WebProxyPassword");
				WebProxyDomain = serializationInfo.GetString("WebProxyDomain");
				AnonTracking  = serializationInfo.GetBoolean("AnonTracking");
				TrackingId = (Guid)serializationInfo.GetValue("TrackingId", typeof(Guid));
			}
			else
			{
				WebProxyUsername = string.Empty;
				WebProxyPassword = string.Empty;
				WebProxyDomain = string.Empty;
				AnonTracking  = true;
				// While the saved data stays below version 2, each load generates a different Guid
				// until the object is saved again as version 3.
				TrackingId = Guid.NewGuid();
			}
			if (SerialMgr.GetClassVersion(pLocalSerialName, serializationInfo) >= 3)
			{
				ViewerMode = serializationInfo.GetBoolean("ViewerMode");
				// Restores the saved Hashtable object itself instead of rebuilding it key by key.
				TaceoState = (Hashtable)serializationInfo.GetValue("TaceoState", typeof(Hashtable));
			}
			else
			{
				ViewerMode = true;
				TaceoState = new Hashtable();
			}
		}

		/// <summary>
		/// Order of AddValue calls does not matter for loading, because the constructor looks
		/// values up by name; the grouping only mirrors the version blocks. A field added behind a
		/// new version check needs the number written below raised to match that check.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Version 3 is written under the serial name key; the constructor compares this number
			// against 1, 2 and 3.
			serializationInfo.AddValue(pLocalSerialName, 3);
			serializationInfo.AddValue("ViewerMode", ViewerMode);
			// The cast to object makes AddValue store the Hashtable as an object graph, which the
			// constructor reads back with GetValue and a Hashtable cast.
			serializationInfo.AddValue("TaceoState", (object)TaceoState);

			// properties added in version 2
			serializationInfo.AddValue("WebProxyUsername", WebProxyUsername);
			serializationInfo.AddValue("WebProxyPassword", WebProxyPassword);
			serializationInfo.AddValue("WebProxyDomain", WebProxyDomain);
			serializationInfo.AddValue("AnonTracking", AnonTracking);
			serializationInfo.AddValue("TrackingId", (object)TrackingId);

			// properties added in version 1
			serializationInfo.AddValue("AllowServerKey", AllowServerKey);
			serializationInfo.AddValue("WebProxyUri", WebProxyUri);
			serializationInfo.AddValue("WebProxyPort", WebProxyPort);
			serializationInfo.AddValue("WebProxyEnabled", WebProxyEnabled);
			serializationInfo.AddValue("WebProxyUsernameEnabled", WebProxyUsernameEnabled);
			serializationInfo.AddValue("ShowThumbnailWindow", ShowThumbnailWindow);
			serializationInfo.AddValue("ViewerZoom", (object)ViewerZoom);

			serializationInfo.AddValue("Size", (object)ApplicationSize);
			serializationInfo.AddValue("Loc", (object)ApplicationLocation);
			serializationInfo.AddValue("Max", Maximized);
			serializationInfo.AddValue("Min", Minimized);
			serializationInfo.AddValue("WizardMode", WizardMode);

			serializationInfo.AddValue("S2", Splitter2);
			serializationInfo.AddValue("S3", Splitter3);
			serializationInfo.AddValue("S4", Splitter4);
			serializationInfo.AddValue("LastRun", LastRun);
			serializationInfo.AddValue("HideNormalModeQuery", HideNormalModeQuery);
			serializationInfo.AddValue("WizardHideNormalQuery", WizardHideNormalQuery);
			serializationInfo.AddValue("HideFileModeNotice", HideFileModeNotice);
			serializationInfo.AddValue("AlertNoRecipients", AlertNoRecipients);
			serializationInfo.AddValue("RightsGroupDelete", RightsGroupDelete);
			serializationInfo.AddValue("NoViewableFiles", NoViewableFiles);
			serializationInfo.AddValue("UpdateDays", UpdateDays);
			// Stores the raw integer code rather than the enum, so Never is saved as 2.
			serializationInfo.AddValue("UpdateRate", updateRate);
			serializationInfo.AddValue("CurrentBitJob", CurrentBitJob);
			serializationInfo.AddValue("LastUpdateCheck", LastUpdateCheck);
			serializationInfo.AddValue("KeepOriginal", KeepOriginal);
			serializationInfo.AddValue("KeepRendered", KeepRendered);

			serializationInfo.AddValue("ViewerSize", (object)ViewerSize);
			serializationInfo.AddValue("ViewerLoc", (object)ViewerLocation);
			serializationInfo.AddValue("ViewerMax", ViewerMaximized);
			serializationInfo.AddValue("ViewerMin", ViewerMinimized);
			serializationInfo.AddValue("ThumbnailSplitter", ThumbnailSplitter);
			serializationInfo.AddValue("SignatureSplitter", SignatureSplitter);
			serializationInfo.AddValue("AttachmentSplitter", AttachmentSplitter);
			// NEW PREFERENCES:
			serializationInfo.AddValue("OverlayWidth", OverlayWidth);
			serializationInfo.AddValue("OverlayHeight", OverlayHeight);

			#region Don't Show Checkboxes
			serializationInfo.AddValue("showGenericConfirmation", showGenericConfirmation);
			serializationInfo.AddValue("showSaveChanges", showSaveChanges);
			serializationInfo.AddValue("showDeleteSignature", showDeleteSignature);
			serializationInfo.AddValue("showSaveSignatureLine", showSaveSignatureLine);
			serializationInfo.AddValue("showSaveSignature", showSaveSignature);
			serializationInfo.AddValue("showSimpleMode", showSimpleMode);
			serializationInfo.AddValue("showReadOnlySave", showReadOnlySave);
			serializationInfo.AddValue("showBadEMailAddrerss", showBadEMailAddrerss);
			serializationInfo.AddValue("showSaveComplete", showSaveComplete);
			serializationInfo.AddValue("showFileNotRendered", showFileNotRendered);
			serializationInfo.AddValue("showNoUpdates", showNoUpdates);
			serializationInfo.AddValue("showRenderPopupWarning", showRenderPopupWarning);
			#endregion
		}
		#endregion
	}
}
