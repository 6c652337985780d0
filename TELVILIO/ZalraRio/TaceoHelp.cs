/*
 * Builds the application's Help menu and carries out each of its commands: opening web pages in a
 * browser, showing dialogs, checking for updates and rechecking the hardware license after a
 * login. The constructor takes the shared preferences and, when they enable a web proxy, installs
 * it as the default proxy for web requests. The MenuItem property builds the menu tree on first
 * read, and the ContextMenu property clones that tree's children into a separate context menu, so
 * both run the same click handlers. Each click handler forwards to a public Menu method, and each
 * of those returns true except MenuPurchase, which returns false when the login fails.
 */
using System;
using System.Net;
using System.Windows.Forms;

using TELVILIO;
using TELVILIO.Licensing;


namespace ZalraRio
{
	public class TaceoHelp
	{
		/// <summary>
		/// Owner window for the dialogs and most messages shown here; the license result messages
		/// in MenuPurchase pass null instead.
		/// </summary>
		private System.Windows.Forms.IWin32Window m_hwndParent;
		public  TaceoPrefs m_objPrefs;
		/// <summary>
		/// Root Help item, null until the MenuItem property first calls InitializeCoreMenu.
		/// </summary>
		private MenuItem m_objMenuItem;
		/// <summary>
		/// Filled once from clones on first read, so later changes to m_objMenuItem do not reach
		/// it.
		/// </summary>
		private ContextMenu	m_objContextMenu;
		
		/// <summary>
		/// These link targets are read once per instance at construction; the web site link comes
		/// from ServerURL rather than the string table.
		/// </summary>
		public    string      TELVILIOHelp             = Blather.String("TELVILIOHelpURL");
		public    string      TELVILIOContact          = Blather.String("TELVILIOContactURL");
		public    string      TELVILIOHome             = Blather.String("TELVILIOHomeURL");
		public    string      TELVILIOWebsite          = TELVILIO.ServerURL.GetTryOrBuyURL();
		public    string      TELVILIOSupport          = Blather.String("TELVILIOSupportURL");
		public    string      TELVILIOBuy              = Blather.String("TELVILIOStoreURL");
		public    string      TELVILIOAccount          = Blather.String("TELVILIOAccountURL");
		
		public TaceoHelp(IWin32Window parent)
		{
			m_hwndParent = parent;

			// Shared preferences instance: its proxy settings are read below, and UpdateResult
			// writes LastUpdateCheck back to it.
			m_objPrefs   = TaceoPrefs.pSingle;

			//Check if we should update the web proxy of this app.
			if(m_objPrefs.WebProxyEnabled)
			{
				// DefaultWebProxy applies to every WebRequest in the process, not only those made
				// here; when the proxy is disabled, the existing default is left as it is.
				WebRequest.DefaultWebProxy = new WebProxy(m_objPrefs.WebProxyUri, m_objPrefs.WebProxyPort);
			}
		}
		
		public ContextMenu ContextMenu
		{
			get
			{
				if(m_objContextMenu == null)
				{
					m_objContextMenu = new ContextMenu();
					// Reading MenuItem here builds the core menu if needed; CloneMenu copies each
					// item with its subitems and Click handlers.
					foreach(MenuItem objThisMenuItem in MenuItem.MenuItems)
					{
						MenuItem objMenuItem = objThisMenuItem.CloneMenu();
						m_objContextMenu.MenuItems.Add(objMenuItem);
					}
				}	
				return m_objContextMenu;
			}
		}

		public MenuItem MenuItem
		{
			get
			{
				if(m_objMenuItem == null)
					InitializeCoreMenu();				
				return m_objMenuItem;
			}
		}

		private void InitializeCoreMenu()
		{

			// Items are added in display order, and an item whose text is "-" is drawn as a
			// separator line.
			m_objMenuItem = new MenuItem();
			m_objMenuItem.Text  = Blather.String("MenuHelp");
			
			MenuItem objHelp = new MenuItem();
			objHelp.Index = 0;
			objHelp.Shortcut = Shortcut.F1;
			objHelp.Text = Blather.String("MenuEssentialTaceoHelp");
			objHelp.Click += new EventHandler(TaceoHelp_OnClick);
			m_objMenuItem.MenuItems.Add(objHelp);

			MenuItem objSeparator1  = new MenuItem();
			objSeparator1.Index = 1;
			objSeparator1.Text = "-";
			m_objMenuItem.MenuItems.Add(objSeparator1);
			
			MenuItem objContactUs = new MenuItem();
			objContactUs.Index = 2;
			objContactUs.Text =  "Contact Us";
			objContactUs.Click +=new EventHandler(ContactUs_OnClick);
			m_objMenuItem.MenuItems.Add(objContactUs);
			
			MenuItem objSupport = new MenuItem();
			objSupport.Index = 3;
			objSupport.Text = Blather.String("MenuSupport");
			objSupport.Click +=new EventHandler(Support_OnClick);
			m_objMenuItem.MenuItems.Add(objSupport);
			
			MenuItem objReleaseNotes = new MenuItem();
			objReleaseNotes.Index = 4;
			objReleaseNotes.Text = Blather.String("MenuReleaseNotes");
			objReleaseNotes.Click +=new EventHandler(ReleaseNotes_OnClick);
			m_objMenuItem.MenuItems.Add(objReleaseNotes);

			MenuItem objSeparator2 = new MenuItem();
			objSeparator2.Index = 5;
			objSeparator2.Text = "-";
			m_objMenuItem.MenuItems.Add(objSeparator2);
			
			MenuItem objMyAccount = new MenuItem();
			objMyAccount.Index = 6;
			objMyAccount.Text = Blather.String("MenuMyAccount");
			objMyAccount.Click +=new EventHandler(MyAccount_OnClick);
			m_objMenuItem.MenuItems.Add(objMyAccount);			

			MenuItem objNewAccount = new MenuItem();
			objNewAccount.Index = 7;
			objNewAccount.Text = Blather.String("MenuNewAccount");
			objNewAccount.Click +=new EventHandler(NewAccount_OnClick);
			m_objMenuItem.MenuItems.Add(objNewAccount);

			// The purchase entry is added only when the license is not FULL at the moment the menu
			// is built; since the menu is cached, a later license change does not add or remove
			// it.
			if(!LicenseClientAPI.pSingle.pHWLicense.pState.Equals(TELVILIO.HWLicense.StateID.FULL))
			{
				MenuItem objPurchase = new MenuItem();
				objPurchase.Index = 8;
				objPurchase.Text = Blather.String("MenuPurchase");
				objPurchase.Click +=new EventHandler(Purchase_OnClick);
				m_objMenuItem.MenuItems.Add(objPurchase);
			}
			
			MenuItem objSeparator3 = new MenuItem();
			objSeparator3.Index = 9;
			objSeparator3.Text = "-";
			m_objMenuItem.MenuItems.Add(objSeparator3);

			MenuItem objUpdates = new MenuItem();
			objUpdates.Index = 10;
			objUpdates.Text = Blather.String("MenuUpdates");
			objUpdates.Click +=new EventHandler(Updates_OnClick);
			m_objMenuItem.MenuItems.Add(objUpdates);
			
			MenuItem objSeparator4 = new MenuItem();
			objSeparator4.Index = 11;
			objSeparator4.Text = "-";
			m_objMenuItem.MenuItems.Add(objSeparator4);
			
			MenuItem objAbout = new MenuItem();
			objAbout.Index = 12;
			objAbout.Text = Blather.String("MenuAbout");
			objAbout.Click +=new EventHandler(About_OnClick);
			m_objMenuItem.MenuItems.Add(objAbout);
		}
		
		#region Menu Implementation 

		public bool MenuEssentialTaceoHelp()
		{
			WebStart.LaunchBrowser(TELVILIOHelp);
			return true;
		}

		public bool MenuReleaseNotes()
		{
			ReleaseNotesViewer.Display(m_hwndParent);
			return true;
		}

		public bool MenuContactUs()
		{
			WebStart.LaunchBrowser(TELVILIOContact);
			return true;
		}

		public bool MenuSupport()
		{
			WebStart.LaunchBrowser(TELVILIOSupport);
			return true;
		}

		public bool MenuBuy()
		{
			WebStart.LaunchBrowser(TELVILIOBuy);
			return true;
		}

		public bool MenuUpdates()
		{
			// The check runs asynchronously: this returns true at once, and UpdateResult receives
			// the outcome later.
			AutoUpdater.AsyncCheckForUpdate(new AutoUpdater.UpdateCheckCallback(UpdateResult));
			
			return true;
		}

		/// <summary>
		/// Turns the update outcome into a message. When an update exists but the user lacks
		/// administrator access, an error links to the support page. The last check time is copied
		/// into the preferences after every outcome, including a failure.
		/// </summary>
		private void UpdateResult(AutoUpdater.UpdateResult res)
		{
			switch(res)
			{
				case AutoUpdater.UpdateResult.Failed:
					MessageManager.Notify(m_hwndParent, Blather.String("AutoUpdateCaption"), Blather.String("UpdateFailed"));
					break;
				case AutoUpdater.UpdateResult.UpdateExists:
					if (!TELVILIO.Security.User.HasAdministratorAccess())
					{
						MessageManager.ErrorLink(m_hwndParent, Blather.String("AutoUpdateCaption"), Blather.String("UpdateNeededButNoAdmin"), Blather.String("TaceoUpdateHelpLinkText"), Blather.String("TELVILIOSupportURL"));
					}
					else
					{
						MessageManager.Notify(m_hwndParent, Blather.String("AutoUpdateCaption"), Blather.String("UpdateTooNew"));
					}
					break;
				case AutoUpdater.UpdateResult.NoUpdateAvailable:
					MessageManager.Notify(m_hwndParent, Blather.String("AutoUpdateCaption"), Blather.String("NoUpdateNeeded"));
					break;
			}
			
			// update the last update time, even if we failed to check for update
			m_objPrefs.LastUpdateCheck = AutoUpdater.LastUpdateCheck;
		}

		public bool MenuMyAccount()
		{
			WebStart.LaunchBrowser(TELVILIOAccount);
			return true;
		}

		public bool MenuNewAccount()
		{
			CreateAliasForm objForm = new CreateAliasForm();
			objForm.ShowDialog(m_hwndParent);
			return true;
		}

		/// <summary>
		/// Shows the login dialog, refreshes the hardware license and then reports how the license
		/// state changed, offering the store page while the license is still not FULL.
		/// </summary>
		public bool MenuPurchase()
		{
			const TELVILIO.HWLicense.StateID fullState = TELVILIO.HWLicense.StateID.FULL;

			// Captured before the login so the state after UpdateHWLicense can be compared with
			// it.
			TELVILIO.HWLicense.StateID originalState = LicenseClientAPI.pSingle.pHWLicense.pState;

			// Now, connect to the store to recheck the license
			NewLogin objDialog = new NewLogin();
			DialogResult drUpdate;
			try
			{
				// An Abort result and any exception from the dialog both show the same error and
				// return false; every other result, Cancel included, goes on to refresh the
				// license.
				drUpdate = objDialog.ShowDialog(m_hwndParent);
				if(drUpdate == DialogResult.Abort)
				{
					MessageManager.Error(null, "Login Error", "There was an error logging you in");
					return false;
				}
			}
			catch
			{
				MessageManager.Error(null, "Login Error", "There was an error logging you in");
				return false;
			}

			LicenseClientAPI.pSingle.UpdateHWLicense();

			TELVILIO.HWLicense.StateID newState = LicenseClientAPI.pSingle.pHWLicense.pState;

			// The four checks cover each before/after pair exactly once; for example, trial before
			// and FULL after shows only the thank-you notice.
			if(originalState == fullState && newState == fullState)
			{
				// no change in the license
				MessageManager.Notify(null, Blather.String("UpdateLicenseCaption"), Blather.String("UpdateLicenseFullToFull"));
			}

			if(originalState == fullState && newState != fullState)
			{
				// license has gone from full to trial -- ask the user if they want to buy it
				DialogResult drBuy = MessageManager.Confirm(null, Blather.String("UpdateLicenseCaption"), string.Format(Blather.String("UpdateLicenseFullToTrial"), newState.ToString()), "Yes", "No");
				if(drBuy == DialogResult.Yes)
				{
					WebStart.LaunchBrowser(Blather.String("TELVILIOStoreURL"));
				}
			}

			if(originalState != fullState && newState == fullState)
			{
				// license has gone from trial to full -- thank the user
				MessageManager.Notify(null, Blather.String("UpdateLicenseCaption"), Blather.String("UpdateLicenseTrialToFull"));
			}
			// Both states not FULL: the user is asked again whether to open the store, and only
			// Yes launches the browser.
			if (originalState != fullState && newState != fullState)
			{
				// no change in the license -- ask the user if they want to buy it
				DialogResult drBuy = MessageManager.Confirm(null, Blather.String("UpdateLicenseCaption"), string.Format(Blather.String("UpdateLicenseTrialToTrial"), newState.ToString()), "Yes", "No");
				if(drBuy == DialogResult.Yes)
				{
					WebStart.LaunchBrowser(Blather.String("TELVILIOStoreURL"));
				}
			}

			// Reached after the dialog was not aborted, whichever license message was shown.
			return true;
		}

		public bool MenuAbout()
		{
			AboutDialog dlgAbout = new AboutDialog();
			dlgAbout.ShowDialog(m_hwndParent);
			return true;
		}
		#endregion
		
		#region Menu Handlers
		/// <summary>
		/// Each handler drops the bool result of the method it calls, so a failed purchase login
		/// has no further effect here.
		/// </summary>
		private void TaceoHelp_OnClick(object sender, System.EventArgs e)
		{
			MenuEssentialTaceoHelp();
		}

		private void ReleaseNotes_OnClick(object sender, System.EventArgs e)
		{
			MenuReleaseNotes();
		}

		private void ContactUs_OnClick(object sender, System.EventArgs e)
		{
			MenuContactUs();
		}

		private void Support_OnClick(object sender, System.EventArgs e)
		{
			MenuSupport();
		}

		private void Updates_OnClick(object sender, System.EventArgs e)
		{
			MenuUpdates();
		}
		
		private void MyAccount_OnClick(object sender, System.EventArgs e)
		{
			MenuMyAccount();
		}

		private void NewAccount_OnClick(object sender, System.EventArgs e)
		{
			MenuNewAccount();
		}

		private void Purchase_OnClick(object sender, System.EventArgs e)
		{
			MenuPurchase();
		}

		private void About_OnClick(object sender, System.EventArgs e)
		{
			MenuAbout();
		}
		#endregion
	}
}
