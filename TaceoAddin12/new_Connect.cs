/*
 * Outlook add-in that hooks into Outlook startup and shutdown and drives the custom ribbon in mail
 * compose windows. OnConnection initializes the supporting libraries, preferences and optional web
 * proxy, keeps the Outlook Application, Session and add-in references, and then calls
 * InitializeAddin. Each new mail Inspector is wrapped in an OutlookInspector and stored in the
 * shared OutlookState.Singleton.InspectorDictionary, keyed by the Outlook Inspector. Every ribbon
 * callback finds its wrapper through control.Context and delegates to it, with fixed defaults when
 * no wrapper is found. Reply, Reply All and Forward clicks record the single selected mail in
 * OutlookState.Singleton.ReplyToItem. OnDisconnection saves preferences, removes a temporary mail
 * folder and shuts the add-in down.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Reflection;
using TELVILIO;
using ZalraRio;
namespace TaceoAddin12
{
	[Guid("59EFC429-F635-42E9-A046-5C1115FE329F")]
	[ComVisible(true)]
	[ProgId("TaceoAddin12.Connect")]
	public partial class Connect : Extensibility.IDTExtensibility2, Microsoft.Office.Core.IRibbonExtensibility
	{
        private Microsoft.Office.Interop.Outlook.Application Application;
        private Microsoft.Office.Interop.Outlook.NameSpace Session;
        private Microsoft.Office.Core.COMAddIn Instance;
		private Microsoft.Office.Interop.Outlook.Inspectors mInspectors;
		private List<OutlookInspector> mCustomInspectors;
		private Dictionary<int, OutlookInspector> mInspectorDictionary;
		private Microsoft.Office.Core.IRibbonUI mRibbon;
        private static int MailItemID;
        private object missing = Type.Missing;
        /// <summary>
        /// Set by olInspector_Activate to the wrapper that raised its Activate event.
        /// </summary>
        private OutlookInspector ActiveInspector;
        /// <summary>
        /// Set by olInspector_InvalidateControl to the wrapper that last asked for a control
        /// refresh.
        /// </summary>
        private OutlookInspector InvalidatedInspector;
        public Microsoft.Office.Core.CustomTaskPane CTP;
		public Connect()
		{
		}

        /// <summary>
        /// Library setup and preferences run before the host references are stored, and
        /// InitializeAddin runs last so it can use Application, Session and Instance. Any exception
        /// silently ends the sequence, so every later step is skipped.
        /// </summary>
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
	        try
	        {
		        TELVILIOCommonLibInit.Init();
		        PortisLibInit.Init();
		        TaceoCommandLibInit.Init();
		        // The property is read only for its side effect, and the value is thrown away.
		        var unused = (PrefMgr.pSingle);
		        LicenseClientAPI.pSingle.Init();
		        DebugLog.Open();
		        TaceoPrefs tacprefs = TaceoPrefs.pSingle;
		        // Assigning WebRequest.DefaultWebProxy changes the default proxy for the whole
		        // process, not only for this add-in.
		        if (tacprefs.WebProxyEnabled)
		        {
			        System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy(tacprefs.WebProxyUri, tacprefs.WebProxyPort);
		        }

		        // The as cast yields null for any other host object, and the Session read on the
		        // next line then throws into the empty catch.
		        Application = application as Microsoft.Office.Interop.Outlook.Application;
		        Session = Application.Session;
		        Instance = addInInst as Microsoft.Office.Core.COMAddIn;

		        InitializeAddin();

	        }
	        catch (System.Exception)
	        {
	        }
        }

        /// <summary>
        /// Preferences are saved before the cleanup steps. The references are cleared only after
        /// ShutdownAddin, so shutdown code can still use them.
        /// </summary>
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref Array custom)
        {
	        try
	        {
		        PrefMgr.pSingle.SavePrefs();

		        // The folder is a subfolder of the user's internet cache. It is deleted
		        // recursively inside its own try, so a locked file does not stop ShutdownAddin
		        // from running.
		        string path = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + Path.DirectorySeparatorChar + "TaceoMails";
		        if (Directory.Exists(path))
		        {
			        try
			        {
				        Directory.Delete(path, true);
			        }
			        catch
			        {
			        }
		        }

		        ShutdownAddin();

		        Session = null;
		        Application = null;
		        Instance = null;
	        }
	        catch (System.Exception)
	        {
	        }
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }
                private void control_SelectButtonClicked(object sender, DateTime date)
        {
        }

		/// <summary>
		/// Only olMail items get a wrapper, and other item classes are ignored. The wrapper
		/// receives the mail's Sent flag. If reading CurrentItem or registering the wrapper fails,
		/// the window stays unwrapped, and ribbon callbacks for it fall back to their defaults.
		/// </summary>
		private void Inspectors_NewInspector(Microsoft.Office.Interop.Outlook.Inspector inspector)
		{
			try
			{
				OutlookItem markerItem = new OutlookItem(inspector.CurrentItem);
				bool markerIsMailItemSent;

				switch (markerItem.Class)
				{
					case Microsoft.Office.Interop.Outlook.OlObjectClass.olMail:
						markerIsMailItemSent = (markerItem.InnerObject as Microsoft.Office.Interop.Outlook.MailItem).Sent;
						var inspector1 = new OutlookInspector(inspector, markerIsMailItemSent);
						// The Outlook Inspector object is the key, and the ribbon callbacks look
						// it up again through control.Context.
						OutlookState.Singleton.InspectorDictionary.Add(inspector, inspector1);
						inspector1.Activate += new EventHandler<ActivateEventArgs>(olInspector_Activate);
						inspector1.Close += new EventHandler(olInspector_Close);
						inspector1.InvalidateControl += new EventHandler<InvalidateEventArgs>(olInspector_InvalidateControl);
						break;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Outlook selections are 1-based, so [1] is the only selected item. A non-mail item gives
		/// null through as, the same result as an empty or multiple selection. The Reply and Reply
		/// All handlers below follow the same rule.
		/// </summary>
		private void Explorer_Forward_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			if (OutlookState.Singleton.CurrentExplorer.Selection.Count == 1)
			{
				OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.CurrentExplorer.Selection[1] as Microsoft.Office.Interop.Outlook.MailItem;
			}
			else
			{
				OutlookState.Singleton.ReplyToItem = null;
			}
		}

		private void Explorer_ReplyAll_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			if (OutlookState.Singleton.CurrentExplorer.Selection.Count == 1)
			{
				OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.CurrentExplorer.Selection[1] as Microsoft.Office.Interop.Outlook.MailItem;
			}
			else
			{
				OutlookState.Singleton.ReplyToItem = null;
			}
		}

		private void Explorer_Reply_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			if (OutlookState.Singleton.CurrentExplorer.Selection.Count == 1)
			{
				OutlookState.Singleton.ReplyToItem = OutlookState.Singleton.CurrentExplorer.Selection[1] as Microsoft.Office.Interop.Outlook.MailItem;
			}
			else
			{
				OutlookState.Singleton.ReplyToItem = null;
			}
		}

    

		/// <summary>
		/// This handler only records the sender. Forwarding the refresh to the ribbon is done by
		/// WrappedWindow_InvalidateControl.
		/// </summary>
		private void olInspector_InvalidateControl(object sender, InvalidateEventArgs e)
		{
			InvalidatedInspector = sender as OutlookInspector;
		}

		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal by target and
		/// method. The wrapper stays in InspectorDictionary.
		/// </summary>
		private void olInspector_Close(object sender, EventArgs e)
		{
			OutlookInspector wrappedWindow;

			wrappedWindow = sender as OutlookInspector;
			wrappedWindow.InvalidateControl -= new EventHandler<InvalidateEventArgs>(olInspector_InvalidateControl);
			wrappedWindow.Close -= new EventHandler(olInspector_Close);
			wrappedWindow.Activate -= new EventHandler<ActivateEventArgs>(olInspector_Activate);
		}

		private void olInspector_Activate(object sender, EventArgs e)
		{
			ActiveInspector = sender as OutlookInspector;
		}


        /// <summary>
        /// mRibbon stays null until Ribbon_OnLoad runs, so earlier refresh requests are dropped.
        /// </summary>
        private void WrappedWindow_InvalidateControl(object sender, InvalidateEventArgs e)
        {
            if (mRibbon != null)
            {
                mRibbon.InvalidateControl(e.ControlID);
            }
        }


        /// <summary>
        /// The hard cast throws if the sender is not an OutlookInspector. The handler unsubscribes
        /// before it removes the wrapper from mCustomInspectors.
        /// </summary>
        private void WrappedWindow_Close(object sender, EventArgs e)
        {
            OutlookInspector wrappedWindow;

            wrappedWindow = (OutlookInspector)sender;
            wrappedWindow.Close -= new EventHandler(WrappedWindow_Close);
            mCustomInspectors.Remove(wrappedWindow);
        }

#region IRibbonExtensibility implementation


		/// <summary>
		/// Only the mail compose window gets the markup from the customUI resource string. An empty
		/// string leaves every other ribbon unchanged.
		/// </summary>
		public string GetCustomUI(string ribbonID)
		{
			switch (ribbonID)
			{
				case "Microsoft.Outlook.Mail.Compose":
					return Properties.Resources.customUI;
			}
			return string.Empty;
		}

		/// <summary>
		/// Every Toolbar callback looks up the wrapper the same way. When the lookup gives null,
		/// text callbacks return "Default", Visible returns true, Pressed and Enabled return false,
		/// and actions do nothing.
		/// </summary>
		public string ToolbarComponentLabel(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return "Default";
			}
			return inspector.Label(control);
		}

		/// <summary>
		/// The description comes from Supertip, so it matches ToolbarComponentSupertip.
		/// </summary>
		public string ToolbarComponentDescription(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return "Default";
			}
			return inspector.Supertip(control);
		}

		public string ToolbarComponentSupertip(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return "Default";
			}
			return inspector.Supertip(control);
		}

		public bool ToolbarComponentVisible(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return true;
			}
			return inspector.Visible(control);
		}

		public bool ToolbarComponentPressed(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return false;
			}
			return inspector.Pressed(control);
		}

		public bool ToolbarComponentEnabled(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return false;
			}
			return inspector.Enabled(control);
		}

		/// <summary>
		/// Toggle controls pass their pressed state, while ToolbarButtonAction always passes false.
		/// Both pass mRibbon so the wrapper can refresh controls.
		/// </summary>
		public void ToolbarComponentAction(Microsoft.Office.Core.IRibbonControl control, bool pressed)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return;
			}
			inspector.Action(control, pressed, mRibbon);
		}

		public void ToolbarButtonAction(Microsoft.Office.Core.IRibbonControl control)
		{
			OutlookInspector inspector;

			inspector = OutlookState.Singleton.InspectorDictionary[control.Context as Microsoft.Office.Interop.Outlook.Inspector];
			if (inspector == null)
			{
				return;
			}
			inspector.Action(control, false, mRibbon);
		}

		
		/// <summary>
		/// Ribbon image names map to resource bitmaps converted to IPictureDisp.
		/// "AttachmentsOnlyImage" maps to ProtectAttachmentsImage, only the first variant of each
		/// image is used, and an unknown name returns null.
		/// </summary>
		public stdole.IPictureDisp GetImage(string imageName)
		{
			switch (imageName)
				{
					case "SendSecureImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.SendSecureImage);

					case "AttachmentsOnlyImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.ProtectAttachmentsImage);

					case "ViewRightsImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.ViewRightsImage);

					case "PrintRightsImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.PrintRightsImage);

					case "ExportRightsImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.ExportRightsImage);

					case "TimingRightsImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.TimingRightsImage);

					case "HelpImage":
						return TaceoAddin12.ImageConverter.ImageToPictureDisp((Bitmap)Properties.Resources.HelpImage);

					default:
						return null;
				}

		}

		/// <summary>
		/// Outlook calls this once the ribbon loads, and it enables the refreshes and actions that
		/// need mRibbon.
		/// </summary>
		public void Ribbon_OnLoad(Microsoft.Office.Core.IRibbonUI ribbon)
		{
			mRibbon = ribbon;
		}
#endregion
	}

	/// <summary>
	/// Carries the id of one ribbon control to refresh. WrappedWindow_InvalidateControl passes
	/// ControlID to IRibbonUI.InvalidateControl.
	/// </summary>
	internal class InvalidateEventArgs : EventArgs
	{
		string m_ControlID;
		public InvalidateEventArgs(string controlID)
		{
			m_ControlID = controlID;
		}

		public string ControlID
		{
			get { return m_ControlID; }
		}
	}
}
