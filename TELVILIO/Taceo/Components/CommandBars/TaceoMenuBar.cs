/*
 * Provides the main window's menu bar, with File, Edit, View, Tools, Documents and Help drop-downs
 * plus two right-aligned top-level items, and sends every command to the hosting Taceo form found
 * through TopLevelControl. RefreshView reads the form's display mode and its Can... flags, swaps
 * in the View drop-down set for that mode, and enables, checks or hides items to match. Help items
 * that open web pages hold a looked-up string in Tag, and m_miHelp_Click passes that string to
 * Taceo.ShowHelp. License state from LicenseClientAPI decides whether the Buy Now and Verify
 * License entries are shown, and this is checked again each time the Help drop-down or its
 * context-menu copy opens. The constructor must call InitializeComponent before InitializeEvents,
 * because the second fills and tags items the first creates.
 */
using System;

using TELVILIO.Taceo.Properties;
using ZalraRio;
using TELVILIO.Licensing;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.CommandBars {
	/// <summary>
	/// Handlers reach the owning form through the Taceo property, so the bar only works once it
	/// sits inside a Taceo form's control tree.
	/// </summary>
	public class TaceoMenuBar : MenuStrip {
		//
		private IContainer components;
		//
		private ToolStripMenuItem m_miFile;
		private ToolStripMenuItem m_miEdit;
		private ToolStripMenuItem m_miView;
		private ToolStripMenuItem m_miTools;
		private ToolStripMenuItem m_miDocuments;
		//
		private ToolStripMenuItem m_miFile_New;
		private ToolStripMenuItem m_miFile_Open;
		private ToolStripMenuItem m_miFile_Close;
		private ToolStripSeparator m_miFileSeparator1;
		private ToolStripMenuItem m_miFile_Save;
		private ToolStripMenuItem m_miFile_SaveAs;
		private ToolStripSeparator m_miFileSeparator2;
		private ToolStripMenuItem m_miFile_PageSetup;
		private ToolStripMenuItem m_miFile_PrintPreview;
		private ToolStripMenuItem m_miFile_Print;
		private ToolStripSeparator m_miFileSeparator3;
		private ToolStripMenuItem m_miFile_Exit;
		//
		private ToolStripSeparator m_miEditSeparator1;
		private ToolStripMenuItem m_miEdit_Revert;
		private ToolStripMenuItem m_miFile_SwitchMode;
		private ToolStripMenuItem m_miFile_LaunchWizard;
		private ToolStripSeparator m_miFileSeparator4;
		/// <summary>
		/// This separator and the three Edit separators further down are only placed in the Edit
		/// drop-down here. They are exposed through the ...Placeholder accessors so other code can
		/// position items around them.
		/// </summary>
		private ToolStripSeparator m_miEditGroupsSeparator;
		//
		private ToolStripMenuItem m_miView_UserGroups;
		private ToolStripMenuItem m_miView_Files;
		private ToolStripMenuItem m_miView_Settings;
		private ToolStripMenuItem m_miView_Signatures;
		private ToolStripSeparator m_miViewSeparator1;
		private ToolStripMenuItem m_miView_Documents;
		private ToolStripMenuItem m_miView_Thumbnails;
		private ToolStripSeparator m_miViewSeparator2;
		private ToolStripMenuItem m_miView_BestFit;
		private ToolStripMenuItem m_miView_ActualSize;
		private ToolStripSeparator m_miViewSeparator3;
		private ToolStripMenuItem m_miView_Rotate;
		private ToolStripMenuItem m_miView_Zoom;
		private ToolStripSeparator m_miViewSeparator4;
		private ToolStripMenuItem m_miView_NextPage;
		private ToolStripMenuItem m_miView_PrevPage;
		private ToolStripMenuItem m_miView_ToolBars;
		private ToolStripMenuItem m_miView_StatusBar;
		private ToolStripMenuItem m_miToolBars_Standard;
		private ToolStripMenuItem m_miToolBars_Viewer;
		/// <summary>
		/// Together with m_miEditGroupsSeparator, these make up the Edit drop-down after Revert, in
		/// the order Groups, Folders, Files, Signatures.
		/// </summary>
		private ToolStripSeparator m_miEditFoldersSeparator;
		private ToolStripSeparator m_miEditFilesSeparator;
		private ToolStripSeparator m_miEditSignaturesSeparator;
		private ToolStripSeparator m_miEditSeparator6;
		//
		private ToolStripMenuItem m_miTools_Options;
		private ToolStripMenuItem m_miTools_CertificateManager;
		private ToolStripSeparator m_miToolsSeparator1;
		//
		private ToolStripMenuItem m_miHelp;
		private ToolStripMenuItem m_miHelp_Contents;
		private ToolStripSeparator m_miHelpSeparator1;
		private ToolStripMenuItem m_miHelp_Support;
		private ToolStripMenuItem m_miHelp_ReleaseNotes;
		private ToolStripSeparator m_miHelpSeparator2;
		private ToolStripMenuItem m_miHelp_BuyNow;
		private ToolStripMenuItem m_miHelp_Login;
		private ToolStripMenuItem m_miHelp_RegisterAlias;
		private ToolStripMenuItem m_miHelp_VerifyLicense;
		private ToolStripSeparator m_miHelpSeparator3;
		private ToolStripMenuItem m_miHelp_Updates;
		private ToolStripSeparator m_miHelpSeparator4;
		private ToolStripMenuItem m_miHelp_About;
		private ToolStripMenuItem m_miHelp_Contact;
		//
		private ToolStripMenuItem m_miSwitchMode;
		private ToolStripMenuItem m_miBuyTaceoNow;
		//
		private ContextMenuStrip m_cmHelpMenu;
		private ToolStripMenuItem m_miVerifyLicense;
        //
		#region Private Methods
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Creates every item, sets its text, mnemonic, shortcut and image, and wires its Click
		/// handler. It fills the View drop-down with all view items, but the constructor clears
		/// that drop-down again right afterwards.
		/// </summary>
		private void InitializeComponent() {
            m_miFile = new ToolStripMenuItem();
            m_miFile_New = new ToolStripMenuItem();
            m_miFile_Open = new ToolStripMenuItem();
            m_miFile_Close = new ToolStripMenuItem();
            m_miFileSeparator1 = new ToolStripSeparator();
            m_miFile_Save = new ToolStripMenuItem();
            m_miFile_SaveAs = new ToolStripMenuItem();
            m_miFileSeparator2 = new ToolStripSeparator();
            m_miFile_SwitchMode = new ToolStripMenuItem();
            m_miFile_LaunchWizard = new ToolStripMenuItem();
            m_miFileSeparator3 = new ToolStripSeparator();
            m_miFile_Print = new ToolStripMenuItem();
            m_miFileSeparator4 = new ToolStripSeparator();
            m_miFile_Exit = new ToolStripMenuItem();
            m_miEdit = new ToolStripMenuItem();
            m_miEdit_Revert = new ToolStripMenuItem();
            m_miEditGroupsSeparator = new ToolStripSeparator();
            m_miEditFoldersSeparator = new ToolStripSeparator();
            m_miEditFilesSeparator = new ToolStripSeparator();
            m_miEditSignaturesSeparator = new ToolStripSeparator();
            m_miEditSeparator1 = new ToolStripSeparator();
            m_miView = new ToolStripMenuItem();
            m_miView_UserGroups = new ToolStripMenuItem();
            m_miView_Files = new ToolStripMenuItem();
            m_miView_Settings = new ToolStripMenuItem();
            m_miView_Signatures = new ToolStripMenuItem();
            m_miView_Documents = new ToolStripMenuItem();
            m_miView_Thumbnails = new ToolStripMenuItem();
            m_miViewSeparator1 = new ToolStripSeparator();
            m_miView_ToolBars = new ToolStripMenuItem();
            m_miView_StatusBar = new ToolStripMenuItem();
            m_miToolBars_Standard = new ToolStripMenuItem();
            m_miToolBars_Viewer = new ToolStripMenuItem();
            m_miViewSeparator2 = new ToolStripSeparator();
            m_miView_ActualSize = new ToolStripMenuItem();
            m_miView_BestFit = new ToolStripMenuItem();
            m_miViewSeparator3 = new ToolStripSeparator();
            m_miView_Rotate = new ToolStripMenuItem();
            m_miView_Zoom = new ToolStripMenuItem();
            m_miViewSeparator4 = new ToolStripSeparator();
            m_miView_NextPage = new ToolStripMenuItem();
            m_miView_PrevPage = new ToolStripMenuItem();
            m_miTools = new ToolStripMenuItem();
            m_miTools_CertificateManager = new ToolStripMenuItem();
            m_miToolsSeparator1 = new ToolStripSeparator();
            m_miTools_Options = new ToolStripMenuItem();
            m_miDocuments = new ToolStripMenuItem();
            m_miHelp = new ToolStripMenuItem();
            m_miHelp_Contents = new ToolStripMenuItem();
            m_miHelpSeparator1 = new ToolStripSeparator();
            m_miHelp_Contact = new ToolStripMenuItem();
            m_miHelp_Support = new ToolStripMenuItem();
            m_miHelp_ReleaseNotes = new ToolStripMenuItem();
            m_miHelpSeparator2 = new ToolStripSeparator();
            m_miHelp_BuyNow = new ToolStripMenuItem();
            m_miHelp_Login = new ToolStripMenuItem();
            m_miHelp_RegisterAlias = new ToolStripMenuItem();
            m_miHelp_VerifyLicense = new ToolStripMenuItem();
            m_miHelpSeparator3 = new ToolStripSeparator();
            m_miHelp_Updates = new ToolStripMenuItem();
            m_miHelpSeparator4 = new ToolStripSeparator();
            m_miHelp_About = new ToolStripMenuItem();
            m_miFile_PageSetup = new ToolStripMenuItem();
            m_miFile_PrintPreview = new ToolStripMenuItem();
            m_miSwitchMode = new ToolStripMenuItem();
            m_miBuyTaceoNow = new ToolStripMenuItem();
            this.SuspendLayout();
			//
			// m_miFile
			//
			m_miFile.DropDownItems.AddRange(new ToolStripItem[] { m_miFile_New, m_miFile_Open, m_miFile_Close, m_miFileSeparator1, m_miFile_Save, m_miFile_SaveAs, m_miFileSeparator2, m_miFile_SwitchMode, m_miFile_LaunchWizard, m_miFileSeparator3, m_miFile_Print, m_miFileSeparator4, m_miFile_Exit });
			m_miFile.Name = "m_miFile";
			m_miFile.Size = new System.Drawing.Size(35, 22);
			m_miFile.Text = "&File";
			//
			// m_miFile_New
			//
            m_miFile_New.Image = Resources.New;
            m_miFile_New.ImageTransparentColor = Color.White;
            m_miFile_New.Name = "m_miFile_New";
			m_miFile_New.ShortcutKeys = (Keys.N | Keys.Control);
			m_miFile_New.Size = new System.Drawing.Size(152, 22);
			m_miFile_New.Text = "&New";
			m_miFile_New.Click += new EventHandler(m_miFile_New_Click);
			//
			// m_miFile_Open
			//
			m_miFile_Open.Image = Resources.Open;
			m_miFile_Open.ImageTransparentColor = Color.White;
			m_miFile_Open.Name = "m_miFile_Open";
			m_miFile_Open.ShortcutKeys = (Keys.O | Keys.Control);
			m_miFile_Open.Size = new System.Drawing.Size(152, 22);
			m_miFile_Open.Text = "&Open...";
			m_miFile_Open.Click += new EventHandler(m_miFile_Open_Click);
			//
			// m_miFile_Close
			//
            m_miFile_Close.Image = Resources.Close;
            m_miFile_Close.ImageTransparentColor = Color.White;
            m_miFile_Close.Name = "m_miFile_Close";
			m_miFile_Close.ShortcutKeys = (Keys.W | Keys.Control);
			m_miFile_Close.Size = new System.Drawing.Size(152, 22);
			m_miFile_Close.Text = "&Close";
			m_miFile_Close.Click += new EventHandler(m_miFile_Close_Click);
			//
			// m_miFileSeparator1
			//
            m_miFileSeparator1.Name = "m_miFileSeparator1";
			m_miFileSeparator1.Size = new System.Drawing.Size(149, 6);
			//
			// m_miFile_Save
			//
            m_miFile_Save.Image = Resources.Save;
            m_miFile_Save.ImageTransparentColor = Color.White;
            m_miFile_Save.Name = "m_miFile_Save";
			m_miFile_Save.ShortcutKeys = (Keys.S | Keys.Control);
			m_miFile_Save.Size = new System.Drawing.Size(152, 22);
			m_miFile_Save.Text = "&Save";
			m_miFile_Save.Click += new EventHandler(m_miFile_Save_Click);
			//
			// m_miFile_SaveAs
			//
            m_miFile_SaveAs.Name = "m_miFile_SaveAs";
			m_miFile_SaveAs.Size = new System.Drawing.Size(152, 22);
			m_miFile_SaveAs.Text = "Save &As...";
			m_miFile_SaveAs.Click += new EventHandler(m_miFile_SaveAs_Click);
			//
			// m_miFileSeparator2
			//
            m_miFileSeparator2.Name = "m_miFileSeparator2";
			m_miFileSeparator2.Size = new System.Drawing.Size(149, 6);
			//
			// m_miFile_SwitchMode
			//
            m_miFile_SwitchMode.Image = Resources.ViewerMode;
            m_miFile_SwitchMode.ImageTransparentColor = Color.White;
            m_miFile_SwitchMode.Name = "m_miFile_SwitchMode";
			m_miFile_SwitchMode.Size = new System.Drawing.Size(152, 22);
			m_miFile_SwitchMode.Text = "&Taceo Viewer";
			m_miFile_SwitchMode.Click += new EventHandler(m_miFile_SwitchMode_Click);
			//
			// m_miFile_LaunchWizard
			//
            m_miFile_LaunchWizard.Image = Resources.Wizard;
            m_miFile_LaunchWizard.ImageTransparentColor = Color.White;
            m_miFile_LaunchWizard.Name = "m_miFile_LaunchWizard";
			m_miFile_LaunchWizard.Size = new System.Drawing.Size(152, 22);
			m_miFile_LaunchWizard.Text = "&Basic Mode";
			m_miFile_LaunchWizard.Click += new EventHandler(m_miFile_LaunchWizard_Click);
			//
			// m_miFileSeparator3
			//
            m_miFileSeparator3.Name = "m_miFileSeparator3";
			m_miFileSeparator3.Size = new System.Drawing.Size(149, 6);
			//
			// m_miFile_Print
			//
            m_miFile_Print.Image = Resources.Print;
            m_miFile_Print.ImageTransparentColor = Color.White;
            m_miFile_Print.Name = "m_miFile_Print";
			m_miFile_Print.ShortcutKeys = (Keys.P | Keys.Control);
			m_miFile_Print.Size = new System.Drawing.Size(152, 22);
			m_miFile_Print.Text = "&Print...";
			m_miFile_Print.Click += new EventHandler(m_miFile_Print_Click);
			//
			// m_miFileSeparator4
			//
            m_miFileSeparator4.Name = "m_miFileSeparator4";
			m_miFileSeparator4.Size = new System.Drawing.Size(149, 6);
			//
			// m_miFile_Exit
			//
            m_miFile_Exit.Name = "m_miFile_Exit";
			m_miFile_Exit.ShortcutKeys = (Keys.Q | Keys.Control);
			m_miFile_Exit.Size = new System.Drawing.Size(152, 22);
			m_miFile_Exit.Text = "E&xit";
			m_miFile_Exit.Click += new EventHandler(m_miFile_Exit_Click);
			//
			// m_miEdit
			//
            m_miEdit.DropDownItems.AddRange(new ToolStripItem[] { m_miEdit_Revert, m_miEditGroupsSeparator, m_miEditFoldersSeparator, m_miEditFilesSeparator, m_miEditSignaturesSeparator });
            m_miEdit.Name = "m_miEdit";
			m_miEdit.Size = new System.Drawing.Size(37, 22);
			m_miEdit.Text = "&Edit";
			//
			// m_miEdit_Revert
			//
            m_miEdit_Revert.Image = Resources.Revert;
            m_miEdit_Revert.ImageTransparentColor = Color.White;
            m_miEdit_Revert.Name = "m_miEdit_Revert";
			m_miEdit_Revert.Size = new System.Drawing.Size(107, 22);
			m_miEdit_Revert.Text = "&Revert";
			m_miEdit_Revert.Click += new EventHandler(m_miEdit_Revert_Click);
			//
			// m_miEditGroupsSeparator
			//
            m_miEditGroupsSeparator.Name = "m_miEditGroupsSeparator";
			m_miEditGroupsSeparator.Size = new System.Drawing.Size(104, 6);
			//
			// m_miEditFoldersSeparator
			//
            m_miEditFoldersSeparator.Name = "m_miEditFoldersSeparator";
			m_miEditFoldersSeparator.Size = new System.Drawing.Size(104, 6);
			//
			// m_miEditFilesSeparator
			//
            m_miEditFilesSeparator.Name = "m_miEditFilesSeparator";
			m_miEditFilesSeparator.Size = new System.Drawing.Size(104, 6);
			//
			// m_miEditSignaturesSeparator
			//
            m_miEditSignaturesSeparator.Name = "m_miEditSignaturesSeparator";
			m_miEditSignaturesSeparator.Size = new System.Drawing.Size(104, 6);
			//
			// m_miEditSeparator1
			//
            m_miEditSeparator1.Name = "m_miEditSeparator1";
			m_miEditSeparator1.Size = new System.Drawing.Size(252, 6);
			//
			// m_miView
			//
            m_miView.DropDownItems.AddRange(new ToolStripItem[] { m_miView_UserGroups, m_miView_Files, m_miView_Settings, m_miView_Signatures, m_miView_Documents, m_miView_Thumbnails, m_miViewSeparator1, m_miView_ToolBars, m_miView_StatusBar, m_miViewSeparator2, m_miView_ActualSize, m_miView_BestFit, m_miViewSeparator3, m_miView_Rotate, m_miView_Zoom, m_miViewSeparator4, m_miView_NextPage, m_miView_PrevPage });
			m_miView.Name = "m_miView";
			m_miView.Size = new System.Drawing.Size(41, 22);
			m_miView.Text = "&View";
			//
			// m_miView_UserGroups
			//
            m_miView_UserGroups.Name = "m_miView_UserGroups";
			m_miView_UserGroups.Image = Resources.Users;
			m_miView_UserGroups.ImageTransparentColor = Color.White;
			m_miView_UserGroups.Size = new System.Drawing.Size(160, 22);
			m_miView_UserGroups.Text = "&User Groups Pane";
			m_miView_UserGroups.Click += new EventHandler(m_miView_UserGroups_Click);
			//
			// m_miView_Files
			//
            m_miView_Files.Name = "m_miView_Files";
			m_miView_Files.Image = Resources.Documents;
			m_miView_Files.ImageTransparentColor = Color.White;
			m_miView_Files.Size = new System.Drawing.Size(160, 22);
			m_miView_Files.Text = "&Files Pane";
			m_miView_Files.Click += new EventHandler(m_miView_Files_Click);
			//
			// m_miView_Settings
			//
            m_miView_Settings.Name = "m_miView_Settings";
			m_miView_Settings.Image = Resources.Settings;
			m_miView_Settings.ImageTransparentColor = Color.White;
			m_miView_Settings.Size = new System.Drawing.Size(160, 22);
			m_miView_Settings.Text = "&Settings Pane";
			m_miView_Settings.Click += new EventHandler(m_miView_Settings_Click);
			//
			// m_miView_Signatures
			//
            m_miView_Signatures.Name = "m_miView_Signatures";
			m_miView_Signatures.Image = Resources.Signature;
			m_miView_Signatures.ImageTransparentColor = Color.White;
			m_miView_Signatures.Size = new System.Drawing.Size(160, 22);
			m_miView_Signatures.Text = "Si&gnatures Pane";
			m_miView_Signatures.Click += new EventHandler(m_miView_Signatures_Click);
			//
			// m_miView_Documents
			//
            m_miView_Documents.Image = Resources.Documents;
            m_miView_Documents.ImageTransparentColor = Color.White;
			m_miView_Documents.Name = "m_miView_Documents";
			m_miView_Documents.Size = new System.Drawing.Size(160, 22);
			m_miView_Documents.Text = "&Documents";
			m_miView_Documents.Click += new EventHandler(m_miView_Documents_Click);
			//
			// m_miView_Thumbnails
			//
            m_miView_Thumbnails.Image = Resources.Thumbnails;
            m_miView_Thumbnails.ImageTransparentColor = Color.White;
			m_miView_Thumbnails.Name = "m_miView_Thumbnails";
			m_miView_Thumbnails.Size = new System.Drawing.Size(160, 22);
			m_miView_Thumbnails.Text = "Thumb&nails";
			m_miView_Thumbnails.Click += new EventHandler(m_miView_Thumbnails_Click);
			//
			// m_miViewSeparator1
			//
            m_miViewSeparator1.Name = "m_miViewSeparator1";
			m_miViewSeparator1.Size = new System.Drawing.Size(157, 6);
			//
			// m_miView_ToolBars
			//
            m_miView_ToolBars.DropDownItems.AddRange(new ToolStripItem[] { m_miToolBars_Standard, m_miToolBars_Viewer });
            m_miView_ToolBars.Name = "m_miView_ToolBars";
			m_miView_ToolBars.Size = new System.Drawing.Size(160, 22);
			m_miView_ToolBars.Text = "&Toolbars";
			//
			// m_miView_StatusBar
			//
            m_miView_StatusBar.Name = "m_miView_StatusBar";
			m_miView_StatusBar.Size = new System.Drawing.Size(160, 22);
			m_miView_StatusBar.Text = "Show Status Bar";
			m_miView_StatusBar.Click += new EventHandler(m_miView_StatusBar_Click);
			//
			// m_miToolBars_Standard
			//
            m_miToolBars_Standard.Name = "m_miToolBars_Standard";
			m_miToolBars_Standard.Size = new System.Drawing.Size(118, 22);
			m_miToolBars_Standard.Text = "&Standard";
			m_miToolBars_Standard.Click += new EventHandler(m_miToolBars_Standard_Click);
			//
			// m_miToolBars_Viewer
			//
            m_miToolBars_Viewer.Name = "m_miToolBars_Viewer";
			m_miToolBars_Viewer.Size = new System.Drawing.Size(118, 22);
			m_miToolBars_Viewer.Text = "&Viewer";
			m_miToolBars_Viewer.Click += new EventHandler(m_miToolBars_Viewer_Click);
			//
			// m_miViewSeparator2
			//
            m_miViewSeparator2.Name = "m_miViewSeparator2";
			m_miViewSeparator2.Size = new System.Drawing.Size(157, 6);
			//
			// m_miView_ActualSize
			//
			m_miView_ActualSize.Image = Resources.ActualSize;
			m_miView_ActualSize.ImageTransparentColor = Color.White;
            m_miView_ActualSize.Name = "m_miView_ActualSize";
			m_miView_ActualSize.Size = new System.Drawing.Size(160, 22);
			m_miView_ActualSize.Text = "A&ctual Size";
			m_miView_ActualSize.Click += new EventHandler(m_miView_ActualSize_Click);
			//
			// m_miView_BestFit
			//
            m_miView_BestFit.Image = Resources.BestFit;
            m_miView_BestFit.ImageTransparentColor = Color.White;
            m_miView_BestFit.Name = "m_miView_BestFit";
			m_miView_BestFit.Size = new System.Drawing.Size(160, 22);
			m_miView_BestFit.Text = "&Best Fit";
			m_miView_BestFit.Click += new EventHandler(m_miView_BestFit_Click);
			//
			// m_miViewSeparator3
			//
            m_miViewSeparator3.Name = "m_miViewSeparator3";
			m_miViewSeparator3.Size = new System.Drawing.Size(157, 6);
			//
			// m_miView_Rotate
			//
            m_miView_Rotate.Image = Resources.Rotate;
            m_miView_Rotate.ImageTransparentColor = Color.White;
			m_miView_Rotate.Name = "m_miView_Rotate";
			m_miView_Rotate.Size = new System.Drawing.Size(160, 22);
			m_miView_Rotate.Text = "&Rotate";
			//
			// m_miView_Zoom
			//
            m_miView_Zoom.Image = Resources.Zoom;
            m_miView_Zoom.ImageTransparentColor = Color.White;
			m_miView_Zoom.Name = "m_miView_Zoom";
			m_miView_Zoom.Size = new System.Drawing.Size(160, 22);
			m_miView_Zoom.Text = "&Zoom";
			//
			// m_miViewSeparator4
			//
            m_miViewSeparator4.Name = "m_miViewSeparator4";
			m_miViewSeparator4.Size = new System.Drawing.Size(157, 6);
			//
			// m_miView_NextPage
			//
            m_miView_NextPage.Image = Resources.File;
            m_miView_NextPage.ImageTransparentColor = Color.White;
			m_miView_NextPage.Name = "m_miView_NextPage";
			m_miView_NextPage.Size = new System.Drawing.Size(160, 22);
			m_miView_NextPage.Text = "Next Page";
			m_miView_NextPage.Click += new EventHandler(m_miView_NextPage_Click);
			//
			// m_miView_PrevPage
			//
            m_miView_PrevPage.Image = Resources.File;
            m_miView_PrevPage.ImageTransparentColor = Color.White;
			m_miView_PrevPage.Name = "m_miView_PrevPage";
			m_miView_PrevPage.Size = new System.Drawing.Size(160, 22);
			m_miView_PrevPage.Text = "Previous Page";
			m_miView_PrevPage.Click += new EventHandler(m_miView_PrevPage_Click);
			//
			// m_miTools
			//
            m_miTools.DropDownItems.AddRange(new ToolStripItem[] { m_miTools_CertificateManager, m_miToolsSeparator1, m_miTools_Options });
            m_miTools.Name = "m_miTools";
			m_miTools.Size = new System.Drawing.Size(44, 22);
			m_miTools.Text = "&Tools";
			//
			// m_miTools_CertificateManager
			//
            m_miTools_CertificateManager.Image = Resources.Certificate;
            m_miTools_CertificateManager.ImageTransparentColor = Color.White;
            m_miTools_CertificateManager.Name = "m_miTools_CertificateManager";
			m_miTools_CertificateManager.Size = new System.Drawing.Size(181, 22);
			m_miTools_CertificateManager.Text = "Certificate &Manager...";
			m_miTools_CertificateManager.Click += new EventHandler(m_miTools_CertificateManager_Click);
			//
			// m_miToolsSeparator1
			//
            m_miToolsSeparator1.Name = "m_miToolsSeparator1";
			m_miToolsSeparator1.Size = new System.Drawing.Size(178, 6);
			//
			// m_miTools_Options
			//
            m_miTools_Options.Name = "m_miTools_Options";
			m_miTools_Options.Size = new System.Drawing.Size(181, 22);
			m_miTools_Options.Text = "&Options...";
			m_miTools_Options.Click += new EventHandler(m_miTools_Options_Click);
			//
			// m_miDocuments
			//
			m_miDocuments.Name = "m_miDocuments";
			m_miDocuments.Size = new System.Drawing.Size(72, 22);
			m_miDocuments.Text = "&Documents";
			//
			// m_miHelp
			//
            m_miHelp.DropDownItems.AddRange(new ToolStripItem[] { m_miHelp_Contents, m_miHelpSeparator1, m_miHelp_Contact, m_miHelp_Support, m_miHelp_ReleaseNotes, m_miHelpSeparator2, m_miHelp_BuyNow, m_miHelp_Login, m_miHelp_RegisterAlias, m_miHelp_VerifyLicense, m_miHelpSeparator3, m_miHelp_Updates, m_miHelpSeparator4, m_miHelp_About });
			m_miHelp.Name = "m_miHelp";
            m_miHelp.DropDownOpening += new EventHandler(m_miHelp_DropDownOpening);
			m_miHelp.Size = new System.Drawing.Size(40, 22);
			m_miHelp.Text = "&Help";
			//
			// m_miHelp_Contents
			//
            m_miHelp_Contents.Image = Resources.Help;
            m_miHelp_Contents.ImageTransparentColor = Color.White;
            m_miHelp_Contents.Name = "m_miHelp_Contents";
			m_miHelp_Contents.ShortcutKeys = Keys.F1;
			m_miHelp_Contents.Size = new System.Drawing.Size(228, 22);
			m_miHelp_Contents.Text = "&Taceo Help";
			m_miHelp_Contents.Click += new EventHandler(m_miHelp_Click);
			//
			// m_miHelpSeparator1
			//
            m_miHelpSeparator1.Name = "m_miHelpSeparator1";
			m_miHelpSeparator1.Size = new System.Drawing.Size(225, 6);
			//
			// m_miHelp_Contact
			//
            m_miHelp_Contact.Name = "m_miHelp_Contact";
			m_miHelp_Contact.Size = new System.Drawing.Size(228, 22);
			m_miHelp_Contact.Text = "&Contact Us";
			m_miHelp_Contact.Click += new EventHandler(m_miHelp_Click);
			//
			// m_miHelp_Support
			//
            m_miHelp_Support.Name = "m_miHelp_Support";
			m_miHelp_Support.Size = new System.Drawing.Size(228, 22);
			m_miHelp_Support.Text = "&Online Support";
			m_miHelp_Support.Click += new EventHandler(m_miHelp_Click);
			//
			// m_miHelp_ReleaseNotes
			//
            m_miHelp_ReleaseNotes.Name = "m_miHelp_ReleaseNotes";
			m_miHelp_ReleaseNotes.Size = new System.Drawing.Size(228, 22);
			m_miHelp_ReleaseNotes.Text = "Release &Notes";
			m_miHelp_ReleaseNotes.Click += new EventHandler(m_miHelp_ReleaseNotes_Click);
			//
			// m_miHelpSeparator2
			//
            m_miHelpSeparator2.Name = "m_miHelpSeparator2";
			m_miHelpSeparator2.Size = new System.Drawing.Size(225, 6);
			//
			// m_miHelp_BuyNow
			//
            m_miHelp_BuyNow.Name = "m_miHelp_BuyNow";
			m_miHelp_BuyNow.Size = new System.Drawing.Size(228, 22);
			m_miHelp_BuyNow.Text = "Buy Taceo Now";
			m_miHelp_BuyNow.Click += new EventHandler(m_miHelp_Click);
			//
			// m_miHelp_Login
			//
            m_miHelp_Login.Name = "m_miHelp_Login";
			m_miHelp_Login.Size = new System.Drawing.Size(228, 22);
			m_miHelp_Login.Text = "&Login To My Account...";
			m_miHelp_Login.Click += new EventHandler(m_miHelp_Click);
			//
			// m_miHelp_RegisterAlias
			//
            m_miHelp_RegisterAlias.Name = "m_miHelp_RegisterAlias";
			m_miHelp_RegisterAlias.Size = new System.Drawing.Size(228, 22);
			m_miHelp_RegisterAlias.Text = "&Register a New Email Account...";
			m_miHelp_RegisterAlias.Click += new EventHandler(m_miHelp_RegisterAlias_Click);
			//
			// m_miHelp_VerifyLicense
			//
            m_miHelp_VerifyLicense.Name = "m_miHelp_VerifyLicense";
			m_miHelp_VerifyLicense.Size = new System.Drawing.Size(228, 22);
			m_miHelp_VerifyLicense.Text = "&Verify Purchased License...";
			m_miHelp_VerifyLicense.Click += new EventHandler(m_miHelp_VerifyLicense_Click);
			//
			// m_miHelpSeparator3
			//
            m_miHelpSeparator3.Name = "m_miHelpSeparator3";
			m_miHelpSeparator3.Size = new System.Drawing.Size(225, 6);
			//
			// m_miHelp_Updates
			//
            m_miHelp_Updates.Name = "m_miHelp_Updates";
			m_miHelp_Updates.Size = new System.Drawing.Size(228, 22);
			m_miHelp_Updates.Text = "Check For &Updates";
			m_miHelp_Updates.Click += new EventHandler(m_miHelp_Updates_Click);
			//
			// m_miHelpSeparator4
			//
            m_miHelpSeparator4.Name = "m_miHelpSeparator4";
			m_miHelpSeparator4.Size = new System.Drawing.Size(225, 6);
			//
			// m_miHelp_About
			//
            m_miHelp_About.Name = "m_miHelp_About";
			m_miHelp_About.Size = new System.Drawing.Size(228, 22);
			m_miHelp_About.Text = "&About Taceo...";
			m_miHelp_About.Click += new EventHandler(m_miHelp_About_Click);
			//
			// m_miFile_PageSetup
			//
            m_miFile_PageSetup.Image = Resources.PageSetup;
            m_miFile_PageSetup.ImageTransparentColor = Color.White;
			m_miFile_PageSetup.Name = "m_miFile_PageSetup";
			m_miFile_PageSetup.Size = new System.Drawing.Size(228, 22);
			m_miFile_PageSetup.Text = "Page Set&up...";
			m_miFile_PageSetup.Click += new EventHandler(m_miFile_PageSetup_Click);
			//
			// m_miFile_PrintPreview
			//
            m_miFile_PrintPreview.Image = Resources.PrintPreview;
            m_miFile_PrintPreview.ImageTransparentColor = Color.White;
			m_miFile_PrintPreview.Name = "m_miFile_PrintPreview";
			m_miFile_PrintPreview.Size = new System.Drawing.Size(228, 22);
			m_miFile_PrintPreview.Text = "Print Pre&view...";
			m_miFile_PrintPreview.Click += new EventHandler(m_miFile_PrintPreview_Click);
			//
			// m_miSwitchMode
			//
            m_miSwitchMode.Alignment = ToolStripItemAlignment.Right;
            m_miSwitchMode.Font = new Font("Arial", 7.2F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            m_miSwitchMode.Image = Resources.EditorMode;
            m_miSwitchMode.ImageAlign = ContentAlignment.MiddleRight;
            m_miSwitchMode.ImageTransparentColor = Color.White;
            m_miSwitchMode.Margin = new Padding(0, 0, 10, 0);
            m_miSwitchMode.Name = "m_miSwitchMode";
            m_miSwitchMode.Padding = new Padding(0);
            m_miSwitchMode.Size = new System.Drawing.Size(105, 22);
            m_miSwitchMode.Text = "Advanced Mode";
            m_miSwitchMode.TextAlign = ContentAlignment.MiddleLeft;
            m_miSwitchMode.TextImageRelation = TextImageRelation.TextBeforeImage;
            m_miSwitchMode.Click += new EventHandler(m_miSwitchMode_Click);
			//
			// m_miBuyTaceoNow
			//
            m_miBuyTaceoNow.Alignment = ToolStripItemAlignment.Right;
            m_miBuyTaceoNow.Font = new Font("Arial", 7.2F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            m_miBuyTaceoNow.Image = Resources.BuyNow;
            m_miBuyTaceoNow.ImageAlign = ContentAlignment.MiddleRight;
            m_miBuyTaceoNow.ImageTransparentColor = Color.White;
            m_miBuyTaceoNow.Margin = new Padding(0, 0, 10, 0);
            m_miBuyTaceoNow.Name = "m_miBuyTaceoNow";
            m_miBuyTaceoNow.Padding = new Padding(0);
			m_miBuyTaceoNow.Size = new System.Drawing.Size(100, 22);
			m_miBuyTaceoNow.Text = "Buy Taceo Now";
			m_miBuyTaceoNow.TextAlign = ContentAlignment.MiddleLeft;
            m_miBuyTaceoNow.TextImageRelation = TextImageRelation.TextBeforeImage;
			m_miBuyTaceoNow.Click += new EventHandler(m_miHelp_Click);
			//
			// TaceoMenuBar
			//
			this.Items.AddRange(new ToolStripItem[] { m_miFile, m_miEdit, m_miView, m_miTools, m_miDocuments, m_miHelp, m_miSwitchMode, m_miBuyTaceoNow });
			this.Size = new System.Drawing.Size(697, 26);
			this.MenuActivate += new System.EventHandler(this.TaceoMenuBar_MenuActivate);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
		#region Helper Methods
		#region TaceoUI Window
		/// <summary>
		/// The cast of a null TopLevelControl yields null, so this returns null while the bar has
		/// no parent. It throws InvalidCastException if the top-level control is not a Taceo.
		/// RefreshView and MenuActivate check for null, but the click handlers do not.
		/// </summary>
		internal Taceo Taceo {
			get {
                return (Taceo)this.TopLevelControl;
			}
		}
        #endregion
        /// <summary>
        /// Adds m_miHelp_BuyNow to the Help drop-down when the license is limited or trial, and
        /// removes it otherwise. The Contains checks make repeated calls leave exactly one copy or
        /// none. Inserting relies on m_miHelp_Login being in the drop-down, because IndexOf returns
        /// -1 when it is absent.
        /// </summary>
        public void PossiblyShowBuyNowMenuItem() {
            Boolean possiblyShow = ZalraRio.LicenseClientAPI.pSingle.IsLimited() || ZalraRio.LicenseClientAPI.pSingle.IsTrial();
            if (possiblyShow) {
                // add the buy taceo now item
                if (!Help.DropDownItems.Contains(m_miHelp_BuyNow)) {
                    // Here is the default Help order traced: BuyNow is at 6 and Login at 7. Once
                    // BuyNow is removed, Login moves to 6, so inserting at Login's index puts
                    // BuyNow back into its original slot.
                    Help.DropDownItems.Insert(Help.DropDownItems.IndexOf(m_miHelp_Login), m_miHelp_BuyNow);
                }
            } else if(Help.DropDownItems.Contains(m_miHelp_BuyNow))
            {
                // remove the buy taceo now item
                Help.DropDownItems.Remove(m_miHelp_BuyNow);
            }
        }
        /// <summary>
        /// This calls the Buy Now sync first, then shows Verify License unless the license is full.
        /// In Wizard display mode it only touches the context-menu copy and asks the wizard to
        /// check the license. In every other mode it updates the Help drop-down item, the
        /// right-aligned Buy Now item and the drop-down's membership.
        /// </summary>
        public void PossiblyShowVerifyLicense()
        {
            PossiblyShowBuyNowMenuItem();
            Boolean possiblyShow = !ZalraRio.LicenseClientAPI.pSingle.IsFull();
            if (this.Taceo.DisplayMode == TaceoDisplayMode.Wizard)
            {
                // This copy exists only after HelpMenu has been read once, so before that the
                // wizard path updates nothing here.
                if (m_miVerifyLicense != null)
                {
                    m_miVerifyLicense.Visible = possiblyShow;
                    m_miVerifyLicense.Enabled = possiblyShow;
                }
                // The wizard check runs on every call made in Wizard mode, including each opening
                // of the context menu.
                this.Taceo.Wizard.VerifyLicense();
            }
            else
            {
                m_miHelp_VerifyLicense.Visible = possiblyShow;
                m_miHelp_VerifyLicense.Enabled = possiblyShow;

                // Uses the same limited-or-trial test as PossiblyShowBuyNowMenuItem, so the Help
                // entry and the top-level Buy Now item appear and disappear together.
                Boolean purchaseStoreURLVisible = ZalraRio.LicenseClientAPI.pSingle.IsLimited() || ZalraRio.LicenseClientAPI.pSingle.IsTrial();
                m_miBuyTaceoNow.Visible = purchaseStoreURLVisible;
                m_miBuyTaceoNow.Enabled = m_miBuyTaceoNow.Visible;

                // Besides hiding and disabling the item, this also takes it out of the drop-down
                // when it is not needed. It puts the item back directly after Register Alias when
                // it is needed again.
                if (Help.DropDownItems.Contains(m_miHelp_VerifyLicense))
                {
                    if (!possiblyShow)
                    {
                        Help.DropDownItems.Remove(m_miHelp_VerifyLicense);
                    }
                }
                else if (possiblyShow)
                {
                    // If Buy Now is present, Register Alias is at 8, so Verify License goes to 9,
                    // just before the separator above Check For Updates. If Buy Now was removed,
                    // the indexes are 7 and 8 instead.
                    Help.DropDownItems.Insert(Help.DropDownItems.IndexOf(m_miHelp_RegisterAlias) + 1, m_miHelp_VerifyLicense);
                }
            }
        }

        /// <summary>
        /// On first read, this builds a snapshot of the Help drop-down. Each menu item becomes a
        /// new item with the same text, image and shortcut, wired to HelpMenu_Click. Separators
        /// become new separators, and any other item types are skipped. The menu is never rebuilt,
        /// so later changes to the drop-down are not copied. Only the Verify License copy is kept
        /// in step, through m_miVerifyLicense.
        /// </summary>
        internal ContextMenuStrip HelpMenu
        {
            get
            {
                // only construct the menu if it is null
                if (m_cmHelpMenu == null)
                {
                    // Cleared before the scan, so the field can only end up pointing at an item
                    // inside this new menu.
                    m_miVerifyLicense = null;
                    // create the context menu
                    m_cmHelpMenu = new ContextMenuStrip();
                    // and populate it with copies of the help menu items
                    foreach (ToolStripItem item in this.Help.DropDownItems)
                    {
                        if (item is ToolStripMenuItem)
                        {
                            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                            // Tag and Name are not copied, so a click on a copy is routed back to
                            // the original by matching text in HelpMenu_Click.
                            ToolStripMenuItem newMenuItem = new ToolStripMenuItem(menuItem.Text, menuItem.Image, HelpMenu_Click, menuItem.ShortcutKeys);
                            // Matches on the source item's Name, because the new item is given no
                            // Name of its own.
                            if (menuItem.Name.Equals(m_miHelp_VerifyLicense.Name))
                            {
                                m_miVerifyLicense = newMenuItem;
                            }
                            m_cmHelpMenu.Items.Add(newMenuItem);
                        }
                        else if (item is ToolStripSeparator)
                        {
                            ToolStripSeparator newItem = new ToolStripSeparator();
                            m_cmHelpMenu.Items.Add(newItem);
                        }
                    }
                    // The license check runs each time the menu is about to show. The handler
                    // never sets e.Cancel, so opening always goes ahead.
                    m_cmHelpMenu.Opening += new CancelEventHandler(m_cmHelpMenu_Opening);
                }
                // and return the new context menu
                return m_cmHelpMenu;
            }
        }
        /// <summary>
        /// Re-evaluates the license entries just before the context menu appears.
        /// </summary>
        private void m_cmHelpMenu_Opening(object sender, CancelEventArgs e)
        {
            this.PossiblyShowVerifyLicense();
        }
        /// <summary>
        /// Does the same for the menu bar's own Help drop-down whenever it opens.
        /// </summary>
        private void m_miHelp_DropDownOpening(object sender, EventArgs e)
        {
            this.PossiblyShowVerifyLicense();
        }
		#endregion
		#region Constructors
		/// <summary>
		/// After construction, the top-level Buy Now item stays hidden until
		/// PossiblyShowVerifyLicense decides otherwise. The View drop-down starts empty, so it
		/// holds neither View_UserGroups nor View_Documents. Because those two items are the
		/// markers RefreshView checks, its first call fills the right set for either mode.
		/// </summary>
		public TaceoMenuBar() {
			//
			this.InitializeComponent();
			this.InitializeResources();
			this.InitializeEvents();
			//
			this.BuyTaceoNow.Visible = false;
			this.BuyTaceoNow.Enabled = false;
			//
			this.View.DropDownItems.Clear();
		}
		#endregion
		#region Initialization
		private void InitializeResources() {
		}
		/// <summary>
		/// The Rotate and Zoom handlers parse the number out of the item text. The format
		/// "&lt;number&gt; Degrees" or "&lt;number&gt; Percent" is therefore part of the contract,
		/// and the leading spaces only pad the labels. Each submenu ends with a separator and a
		/// Custom... item, which the handlers recognise by its text.
		/// </summary>
		private void InitializeEvents() {
			//
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("  0 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem(" 45 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem(" 90 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("135 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("180 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("225 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("270 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("315 Degrees", null, m_miView_Rotate_Click));
			this.View_Rotate.DropDownItems.Add(new ToolStripSeparator());
			this.View_Rotate.DropDownItems.Add(new ToolStripMenuItem("Custom...", null, m_miView_Rotate_Click));
			//
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem("  10 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem("  25 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem("  50 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem("  75 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 100 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 125 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 150 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 175 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 200 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 400 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem(" 800 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem("1600 Percent", null, m_miView_Zoom_Click));
			this.View_Zoom.DropDownItems.Add(new ToolStripSeparator());
			// "Custom..." has no number; its handler spots the word and moves focus to the
			// toolbar's input control instead of parsing.
			this.View_Zoom.DropDownItems.Add(new ToolStripMenuItem("Custom...", null, m_miView_Zoom_Click));
            //
            this.Help_Contents.Tag = ZalraRio.Blather.String("TELVILIOHelpURL");
            // Each Tag, like Help_Contents' just above, is a localized string looked up by key and
            // later passed to ShowHelp by m_miHelp_Click. Help_BuyNow, Help_VerifyLicense and
            // BuyTaceoNow share the same key. Release Notes, Register Alias, Updates and About get
            // no Tag because they have their own handlers.
            this.Help_Support.Tag = ZalraRio.Blather.String("TELVILIOSupportURL");
            this.Help_BuyNow.Tag = ZalraRio.Blather.String("TELVILIOStoreURL");
            this.Help_Login.Tag = ZalraRio.Blather.String("TELVILIOAccountURL");
            this.Help_Contact.Tag = ZalraRio.Blather.String("TELVILIOContactURL");
            this.Help_VerifyLicense.Tag = ZalraRio.Blather.String("TELVILIOStoreURL");
            this.BuyTaceoNow.Tag = ZalraRio.Blather.String("TELVILIOStoreURL");
		}
		#endregion
		#region Refresh
		/// <summary>
		/// Brings the menu into line with the form's current state. The form has to call this
		/// whenever that state changes, because apart from MenuActivate for Revert the bar does not
		/// poll. Layout is suspended while many items change and resumed at the end. The code after
		/// the mode branch applies to every mode.
		/// </summary>
		internal void RefreshView() {
			//
			if (this.Taceo == null) {
				return;
			}
			this.SuspendLayout();
			//
			if (this.Taceo.DisplayMode.Equals(TaceoDisplayMode.Editor)) {
				//
				// Mode
				this.SwitchMode.Text = "Taceo Viewer";
				// In Editor mode the right-aligned switch item offers the viewer, while the other
				// branch offers the editor or Basic Mode.
				this.SwitchMode.Image = Resources.ViewerMode;
				//
				// File
				this.File.Visible = true;
				// File_New is taken out of the drop-down outside Editor mode. It is put back at
				// position 0 here, so it reappears at the top.
				if (!this.File.DropDown.Items.Contains(this.File_New)) {
					this.File.DropDown.Items.Insert(0, this.File_New);
				}
				this.File_New.Enabled = this.Taceo.CanCreateEnvelope;
				//
				this.File_SwitchMode.Text = "Taceo &Viewer";
				this.File_SwitchMode.Image = Resources.ViewerMode;
				//
				// Edit
				this.Edit.Visible = true;
				this.Edit.Enabled = this.Taceo.CanEditEnvelope;
				this.Edit_Revert.Enabled = this.Taceo.CanRevertEnvelope;
				// see if we just came from viewer mode...
				if (!this.View.DropDown.Items.Contains(this.View_UserGroups)) {
					// View_UserGroups serves as a marker. When it is absent, the drop-down holds
					// the viewer set or is still empty from the constructor, so the editor set is
					// rebuilt from scratch.
					this.View.DropDownItems.Clear();
					this.View.DropDownItems.AddRange(new ToolStripItem[] { this.View_UserGroups, this.View_Files, this.View_Settings, this.View_Signatures, this.m_miViewSeparator1, this.View_ToolBars, this.m_miView_StatusBar });
				}
				// The Viewer toolbar toggle only applies outside Editor mode, so it is removed
				// here and reinserted by the other branch.
				if (View_ToolBars.DropDown.Items.Contains(ToolBars_Viewer)) {
					View_ToolBars.DropDown.Items.Remove(ToolBars_Viewer);
				}
				//
				ToolBars_Standard.Checked = !(this.Taceo.TaceoToolBar.Hidden);
				// The check marks are read from the form on every refresh, so they follow state
				// changes made anywhere, not just from this menu.
				m_miView_StatusBar.Checked = this.Taceo.ShowStatusBar;
                //
                View_UserGroups.Checked = this.Taceo.Editor.GroupsPaneVisible;
                View_Files.Checked = this.Taceo.Editor.FilesPaneVisible;
                View_Settings.Checked = this.Taceo.Editor.SettingsPaneVisible;
				View_Signatures.Checked = this.Taceo.Editor.SignaturesPaneVisible;
				//
				// Documents, Tools
				this.Documents.Visible = false;
				this.Tools.Visible = true;
				//
			} else {
				//
				// Mode
				bool InWizard = this.Taceo.Viewer.InWizard;
				//
				this.SwitchMode.Text = InWizard ? "Return to Basic Mode" : "Advanced Mode";
				// Outside Editor mode, a viewer that is InWizard shows "Return to Basic Mode" with
				// the wizard image and hides the File menu. Otherwise it shows "Advanced Mode"
				// with the editor image.
				this.SwitchMode.Image = (System.Drawing.Bitmap)(InWizard ? Resources.Wizard : Resources.EditorMode);
				//
				// File
				this.File.Visible = !InWizard;
				// Outside Editor mode, File_New is removed and disabled, so its Ctrl+N shortcut is
				// also unavailable.
				if (this.File.DropDown.Items.Contains(this.File_New)) {
					this.File.DropDown.Items.Remove(this.File_New);
				}
				this.File_New.Enabled = false;
				//
				this.File_SwitchMode.Text = "Ad&vanced Mode";
				this.File_SwitchMode.Image = Resources.EditorMode;
				//
				// Edit
				this.Edit.Visible = false;
				this.Edit.Enabled = false;
				// see if we just came from editor mode...
				if (!this.View.DropDown.Items.Contains(this.View_Documents)) {
					// View_Documents serves as the viewer-set marker, mirroring the
					// View_UserGroups check in the editor branch.
					this.View.DropDownItems.Clear();
					this.View.DropDownItems.AddRange(new ToolStripItem[] { this.View_Documents, this.View_Thumbnails, this.m_miViewSeparator1, this.View_ToolBars, this.m_miView_StatusBar, this.m_miViewSeparator2, this.View_ActualSize, this.View_BestFit, this.m_miViewSeparator3, this.View_Rotate, this.View_Zoom, this.m_miViewSeparator4, this.View_NextPage, this.View_PrevPage });
				}
				//
				View_Documents.Checked = this.Taceo.Viewer.DocumentsPaneVisible;
				View_Thumbnails.Checked = this.Taceo.Viewer.ThumbnailsPaneVisible;
				// At most one of these two checks is set. Both are clear when the size mode is
				// neither BestFit nor Actual.
				View_BestFit.Checked = this.Taceo.Viewer.PageViewPane.SizeMode.Equals(TaceoSizeMode.BestFit);
				View_ActualSize.Checked = this.Taceo.Viewer.PageViewPane.SizeMode.Equals(TaceoSizeMode.Actual);
				// Rotate and Zoom need a selected page and the pane's permission. Disabling the
				// DropDown as well keeps the submenu from opening when the parent item is
				// disabled.
				View_Rotate.Enabled = this.Taceo.Viewer.PageViewPane.SelectedPage != null && this.Taceo.Viewer.PageViewPane.AllowRotate;
				View_Rotate.DropDown.Enabled = View_Rotate.Enabled;
				View_Zoom.Enabled = this.Taceo.Viewer.PageViewPane.SelectedPage != null && this.Taceo.Viewer.PageViewPane.AllowZoom;
				View_Zoom.DropDown.Enabled = View_Zoom.Enabled;

				// With a selected page, page 3 of 5 enables both Next and Previous. Page 5 of 5
				// disables Next, and page 1 disables Previous, so PageNumber is compared as a
				// 1-based value.
				View_NextPage.Enabled = this.Taceo.Viewer.PageViewPane.SelectedPage != null && this.Taceo.Viewer.PageNumber < this.Taceo.Viewer.TotalPages;
				View_PrevPage.Enabled = this.Taceo.Viewer.PageViewPane.SelectedPage != null && this.Taceo.Viewer.PageNumber > 1;
				if (!View_ToolBars.DropDown.Items.Contains(ToolBars_Viewer)) {
					// Standard stays at index 0, so inserting at 1 places the Viewer toggle right
					// after it.
					View_ToolBars.DropDown.Items.Insert(1, ToolBars_Viewer);
				}
				//
				ToolBars_Standard.Checked = !this.Taceo.TaceoToolBar.Hidden;
				ToolBars_Viewer.Checked = !this.Taceo.ViewerToolBar.Hidden;
				m_miView_StatusBar.Checked = this.Taceo.ShowStatusBar;
				//
				// Documents, Tools
				this.Documents.Visible = true;
				// An empty documents list disables the Documents menu along with the pane and size
				// items in View. Any count other than zero enables them all.
				Boolean enabled = !this.Taceo.Viewer.DocumentsPane.View.Items.Count.Equals(0);
				Documents.Enabled = enabled;
				View_Documents.Enabled = enabled;
				View_ActualSize.Enabled = enabled;
				View_BestFit.Enabled = enabled;
				View_Thumbnails.Enabled = enabled;
				//
				this.Tools.Visible = false;
				//
			}
			//
			// File
			this.File_Open.Enabled = this.Taceo.CanOpenEnvelope;
			// These apply in every mode. Save and Save As share one flag, and Page Setup, Print
			// Preview and Print share another.
			this.File_Close.Enabled = this.Taceo.CanCloseEnvelope;
			this.File_Save.Enabled = this.Taceo.CanSaveEnvelope;
			this.File_SaveAs.Enabled = this.Taceo.CanSaveEnvelope;
			this.File_PageSetup.Enabled = this.Taceo.CanPrintDocument;
			this.File_PrintPreview.Enabled = this.Taceo.CanPrintDocument;
			this.File_Print.Enabled = this.Taceo.CanPrintDocument;
            // Every refresh also re-syncs the Buy Now and Verify License entries with the current
            // license state.
            this.PossiblyShowVerifyLicense();
            //
			//
			this.ResumeLayout();
			this.PerformLayout();
		}
        /// <summary>
        /// Forwards a click on a context-menu copy to every Help drop-down item with the same text
        /// through PerformClick, so the original's handler and Tag are used. If that item has since
        /// been removed from the drop-down, the click does nothing.
        /// </summary>
        private void HelpMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            for (int i = 0; i < this.Help.DropDownItems.Count; i++)
            {
                ToolStripItem item = this.Help.DropDownItems[i];
                if (item is ToolStripMenuItem && item.Text.Equals(menuItem.Text))
                {
                    ToolStripMenuItem menuItemToClick = item as ToolStripMenuItem;
                    menuItemToClick.PerformClick();
                }
            }
        }
		/// <summary>
		/// Returns false while the form's _switchingModes flag is set or while the display mode is
		/// Wizard. The guarded File and Edit handlers simply return in that case.
		/// </summary>
		private bool AllowMenuClick() {
            //
            // During Mode Switching or when in Wizard mode, do not allow certain operations.
            //
            if(this.Taceo._switchingModes || this.Taceo.DisplayMode.Equals(TaceoDisplayMode.Wizard)) {
                 return false;
            }
			return true;
		}
		#endregion
		#region File Methods
		/// <summary>
		/// This and the handlers below check AllowMenuClick first, then call one matching command
		/// on the form.
		/// </summary>
		private void m_miFile_New_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.NewEnvelope();
		}
		private void m_miFile_Open_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.OpenEnvelope();
		}
		private void m_miFile_Close_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.CloseEnvelope();
		}
		private void m_miFile_Save_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.Save();
		}
		private void m_miFile_SaveAs_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.SaveAs();
		}
		private void m_miFile_SaveAll_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.SaveAll();
		}
		/// <summary>
		/// Delegates to the top-level switch handler, so both items take the same transition for
		/// the current mode.
		/// </summary>
		private void m_miFile_SwitchMode_Click(object sender, EventArgs e)
        {
            this.m_miSwitchMode_Click(sender, e);
		}
		/// <summary>
		/// Not guarded by AllowMenuClick. Editor mode goes through EditorToWizard, and any other
		/// mode goes through ViewerToWizard.
		/// </summary>
		private void m_miFile_LaunchWizard_Click(object sender, EventArgs e) {
            if (this.Taceo.DisplayMode.Equals(TaceoDisplayMode.Editor)) {
                this.Taceo.EditorToWizard();
            } else {
                this.Taceo.ViewerToWizard();
            }
		}
		private void m_miFile_PageSetup_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.PageSetup();
		}
		private void m_miFile_PrintPreview_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.PrintPreview();
		}
		private void m_miFile_Print_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.Print();
		}
		/// <summary>
		/// Exit is not guarded either, so it still works while modes are switching.
		/// </summary>
		private void m_miFile_Exit_Click(object sender, EventArgs e) {
			this.Taceo.ExitTaceo();
		}
		#endregion
		#region Edit
		private void m_miEdit_Revert_Click(object sender, EventArgs e) {
			if (!this.AllowMenuClick()) {
				return;
			}
			this.Taceo.Revert();
		}
        #region Create New Group Right Click Menu
        /// <summary>
        /// These press buttons on the editor's panes with PerformClick, so the panes' own click
        /// logic runs.
        /// </summary>
        private void m_miEdit_AddUserGroup_Click(object sender, EventArgs e) {
            this.Taceo.Editor.GroupsPane.AddRightsGroup.PerformClick();
        }
        private void m_miGroupMember_New_Click(object sender, EventArgs e) {
            this.Taceo.Editor.SettingsPane.MembersPane.btnNewMember.PerformClick();
        }
        private void m_miGroupMember_BCC_Click(object sender, EventArgs e) {
            this.Taceo.Editor.SettingsPane.MembersPane.btnNewBCCMember.PerformClick();
        }
        private void m_miGroupMember_Contacts_Click(object sender, EventArgs e) {
            this.Taceo.Editor.SettingsPane.MembersPane.btnNewMemberFromAddressBook.PerformClick();
        }
		#endregion
		#endregion
		#region View Methods
		/// <summary>
		/// Each pane toggle flips the editor property and then reads it back, so the check mark
		/// shows the value the editor actually holds.
		/// </summary>
		private void m_miView_UserGroups_Click(object sender, EventArgs e) {
            this.Taceo.Editor.GroupsPaneVisible = !this.Taceo.Editor.GroupsPaneVisible;
            View_UserGroups.Checked = this.Taceo.Editor.GroupsPaneVisible;
		}
		private void m_miView_Files_Click(object sender, EventArgs e) {
            this.Taceo.Editor.FilesPaneVisible = !this.Taceo.Editor.FilesPaneVisible;
            View_Files.Checked = this.Taceo.Editor.FilesPaneVisible;
		}
		private void m_miView_Settings_Click(object sender, EventArgs e) {
            this.Taceo.Editor.SettingsPaneVisible = !this.Taceo.Editor.SettingsPaneVisible;
            View_Settings.Checked = this.Taceo.Editor.SettingsPaneVisible;
		}
		private void m_miView_Signatures_Click(object sender, EventArgs e) {
			this.Taceo.Editor.SignaturesPaneVisible = !this.Taceo.Editor.SignaturesPaneVisible;
			View_Signatures.Checked = this.Taceo.Editor.SignaturesPaneVisible;
		}

		/// <summary>
		/// Forwarding to the viewer toolbar's buttons means the menu and the toolbar run the same
		/// click code.
		/// </summary>
		private void m_miView_Documents_Click(object sender, EventArgs e) {
			this.Taceo.ViewerToolBar.Documents.PerformClick();
		}
		private void m_miView_Thumbnails_Click(object sender, EventArgs e) {
			this.Taceo.ViewerToolBar.Thumbnails.PerformClick();
		}
		/// <summary>
		/// Show or hide follows the toolbar's Visible state, while the Hidden flag is flipped
		/// separately. RefreshView builds its check mark from Hidden, but this handler builds it
		/// from Visible.
		/// </summary>
		private void m_miToolBars_Standard_Click(object sender, EventArgs e) {
			// Show or hide the toolbar
			if (this.Taceo.TaceoToolBar.Visible) {
				this.Taceo.TaceoToolBar.Hide();
			} else {
				this.Taceo.TaceoToolBar.Show();
			}
			// toggle the flag for whether we want the toolbar hidden or not
			this.Taceo.TaceoToolBar.Hidden = !this.Taceo.TaceoToolBar.Hidden;
			// and show the reflected value in the menu check
			ToolBars_Standard.Checked = this.Taceo.TaceoToolBar.Visible;
		}
		private void m_miToolBars_Viewer_Click(object sender, EventArgs e) {
			// Show or hide the toolbar
			if (this.Taceo.ViewerToolBar.Visible) {
				this.Taceo.ViewerToolBar.Hide();
			} else {
				this.Taceo.ViewerToolBar.Show();
			}
			// toggle the flag for whether we want the toolbar hidden or not
			this.Taceo.ViewerToolBar.Hidden = !this.Taceo.ViewerToolBar.Hidden;
			// and show the reflected value in the menu check
			ToolBars_Viewer.Checked = this.Taceo.ViewerToolBar.Visible;
		}

		/// <summary>
		/// Flips the form's status-bar setting and reads it back for the check mark.
		/// </summary>
		private void m_miView_StatusBar_Click(object sender, EventArgs e) {
			this.Taceo.ShowStatusBar = !this.Taceo.ShowStatusBar;
			m_miView_StatusBar.Checked = this.Taceo.ShowStatusBar;
		}
		private void m_miView_BestFit_Click(object sender, EventArgs e) {
			this.Taceo.ViewerToolBar.BestFit.PerformClick();
		}
		private void m_miView_ActualSize_Click(object sender, EventArgs e) {
			this.Taceo.ViewerToolBar.ActualSize.PerformClick();
		}
		/// <summary>
		/// Example: " 45 Degrees" lowercases to " 45 degrees", cutting at "degrees" leaves " 45 ",
		/// Trim gives "45", and double.Parse returns 45. An empty label returns early, and "custom"
		/// moves focus to the toolbar's rotation control instead.
		/// </summary>
		private void m_miView_Rotate_Click(object sender, EventArgs e) {
            //
            string menuItemText = ((ToolStripMenuItem)sender).Text.ToLower();
            if (menuItemText.Equals(string.Empty)) {
                return;
            }
            if (menuItemText.Contains("custom")) {
                this.Taceo.ViewerToolBar.PageRotate.Focus();
                return;
            }
            //
            // Remove the 'degrees' and "placement" space.
            //
            menuItemText = menuItemText.Remove(menuItemText.IndexOf("degrees"));
            menuItemText = menuItemText.Trim();
            //
            this.Taceo.ViewerToolBar.SetPageRotation(double.Parse(menuItemText));
        }
		/// <summary>
		/// Example: "1600 Percent" becomes "1600 percent", then "1600 ", then 1600. The value
		/// passed to SetPageZoom is the percentage number itself, not a fraction.
		/// </summary>
		private void m_miView_Zoom_Click(object sender, EventArgs e) {
            //
            string menuItemText = ((ToolStripMenuItem)sender).Text.ToLower();
            if (menuItemText.Equals(string.Empty)) {
                return;
            }
            if (menuItemText.Contains("custom")) {
                this.Taceo.ViewerToolBar.PageZoom.Focus();
                return;
            }
            //
            // Remove the 'percent' and "placement" space.
            //
            menuItemText = menuItemText.Remove(menuItemText.IndexOf("percent"));
            menuItemText = menuItemText.Trim();
            //
            this.Taceo.ViewerToolBar.SetPageZoom(double.Parse(menuItemText));
		}

		/// <summary>
		/// Next and Previous defer to the viewer toolbar buttons, which handle the page change.
		/// </summary>
		private void m_miView_NextPage_Click(object sender, EventArgs e) {
			this.Taceo.ViewerToolBar.NextPage.PerformClick();
		}
		private void m_miView_PrevPage_Click(object sender, EventArgs e) {
			this.Taceo.ViewerToolBar.PreviousPage.PerformClick();
		}
		#endregion
		#region Tools Methods
		private void m_miTools_CertificateManager_Click(object sender, EventArgs e) {
			this.Taceo.ShowCertificateManager();
		}
		private void m_miTools_Options_Click(object sender, EventArgs e) {
			this.Taceo.ShowOptionsDialog(string.Empty);
		}
		#endregion
		#region Help Methods
		/// <summary>
		/// Reads the sender's Tag as a string and passes it to ShowHelp. A null Tag leaves url as
		/// string.Empty, and a non-string Tag yields null through the as cast. This handler serves
		/// Contents, Contact, Support, Help Buy Now, Login and the top-level Buy Now, and the
		/// Verify License flow also calls it.
		/// </summary>
		private void m_miHelp_Click(object sender, EventArgs e) {
			string url = string.Empty;
			if (((ToolStripMenuItem)sender).Tag != null) {
				url = ((ToolStripMenuItem)sender).Tag as string;
			}
			this.Taceo.ShowHelp(url);
		}
        /// <summary>
        /// Shows the dialog modally with the main form as owner and ignores its result.
        /// </summary>
        private void m_miHelp_RegisterAlias_Click(object sender, EventArgs e) {
            CreateAliasForm dialog = new CreateAliasForm();
            dialog.ShowDialog(this.Taceo);
        }
        /// <summary>
        /// The full-license state is recorded before login so the outcome can be reported as one of
        /// four cases: full to full, full to other, other to full, or other to other. Cancelling,
        /// aborting or an exception from the dialog only refreshes the item's visibility and stops
        /// there.
        /// </summary>
        private void m_miHelp_VerifyLicense_Click(object sender, EventArgs e) {
            //
            // Do a login in the context of a license verification.
            //
            Boolean wasFull = ZalraRio.LicenseClientAPI.pSingle.IsFull();
            NewLogin dialog = new NewLogin();
            //
            try {
                // Any exception raised while the dialog is shown is reported as a login error and
                // ends the handler.
                DialogResult dlgResult = dialog.ShowDialog(this.Taceo);
                if (dlgResult == DialogResult.Abort || dlgResult == DialogResult.Cancel) {
                    m_miHelp_VerifyLicense.Visible = !ZalraRio.LicenseClientAPI.pSingle.IsFull();
                    return;
                } 
            } catch {
                MessageManager.Error(this.Taceo, "Login Error", "There was an error logging you in");
                m_miHelp_VerifyLicense.Visible = !ZalraRio.LicenseClientAPI.pSingle.IsFull();
                return;
            }
            //
            ZalraRio.LicenseClientAPI.pSingle.UpdateHWLicense();
            // UpdateHWLicense runs first, so the state read here reflects the login that just
            // finished.
            HWLicense.StateID newHWLicenseState = ZalraRio.LicenseClientAPI.pSingle.pHWLicense.pState;
            //
            if (wasFull) {
                // A full license after the login only produces a notice. Any other state asks
                // whether to open the page held in the sender's Tag.
                if (newHWLicenseState.Equals(HWLicense.StateID.FULL)) {
                    MessageManager.Notify(this.Taceo, ZalraRio.Blather.String("UpdateLicenseCaption"), ZalraRio.Blather.String("UpdateLicenseFullToFull"), false);
                } else {
                    // The new state's enum name is formatted into the localized message. Answering
                    // Yes opens the store page through m_miHelp_Click.
                    DialogResult dlgResult = MessageManager.Confirm(this.Taceo, ZalraRio.Blather.String("UpdateLicenseCaption"), String.Format(ZalraRio.Blather.String("UpdateLicenseFullToTrial"), newHWLicenseState.ToString()), "Yes", "No", null, false);
                    if (dlgResult.Equals(DialogResult.Yes)) {
                        this.m_miHelp_Click(sender, e);
                    }
                }
            } else {
                if (newHWLicenseState.Equals(HWLicense.StateID.FULL)) {
                    MessageManager.Notify(this.Taceo, ZalraRio.Blather.String("UpdateLicenseCaption"), ZalraRio.Blather.String("UpdateLicenseTrialToFull"), false);
                } else {
                    DialogResult dlgResult = MessageManager.Confirm(this.Taceo, ZalraRio.Blather.String("UpdateLicenseCaption"), String.Format(ZalraRio.Blather.String("UpdateLicenseTrialToTrial"), newHWLicenseState.ToString()), "Yes", "No", null, false);
                    if (dlgResult.Equals(DialogResult.Yes)) {
                        this.m_miHelp_Click(sender, e);
                    }
                }
            }
            //
            this.PossiblyShowVerifyLicense();
        }
		/// <summary>
		/// Update checking is handed entirely to the form.
		/// </summary>
		private void m_miHelp_Updates_Click(object sender, EventArgs e) {
			this.Taceo.CheckForUpdates();
		}
		private void m_miHelp_ReleaseNotes_Click(object sender, EventArgs e) {
			ZalraRio.ReleaseNotesViewer.Display(this.Taceo);
		}
		/// <summary>
		/// The About dialog is shown modally and owned by the main form.
		/// </summary>
		private void m_miHelp_About_Click(object sender, EventArgs e) {
			ZalraRio.AboutDialog dialog = new ZalraRio.AboutDialog();
			dialog.ShowDialog(this.Taceo);
		}
		#endregion
		#region Misc Methods
		/// <summary>
		/// Editor mode goes to the viewer. Otherwise a viewer that is InWizard returns to the
		/// wizard, and any other viewer goes to the editor, which matches the labels RefreshView
		/// gives this item.
		/// </summary>
		private void m_miSwitchMode_Click(object sender, EventArgs e) {
			//
			if (this.Taceo.DisplayMode.Equals(TaceoDisplayMode.Editor)) {
				//
				this.Taceo.EditorToViewer();
				//
			} else {
				//
                if (this.Taceo.Viewer.InWizard) {
                    //
                    this.Taceo.ViewerToWizard();
                    //
                } else {
                    //
                    this.Taceo.ViewerToEditor();
                    //
                }
				//
			}
		}
		#endregion
		#region MenuItem Accessors
		/// <summary>
		/// These read-only accessors give the form and RefreshView named access to the items and
		/// return the same instances each time.
		/// </summary>
		internal ToolStripMenuItem File {
			get { return m_miFile; }
		}
		internal ToolStripMenuItem Edit {
			get { return m_miEdit; }
		}
		internal ToolStripMenuItem View {
			get { return m_miView; }
		}
		internal ToolStripMenuItem Tools {
			get { return m_miTools; }
		}
		internal ToolStripMenuItem Documents {
			get { return m_miDocuments; }
		}

		internal ToolStripMenuItem File_New {
			get { return m_miFile_New; }
		}
		internal ToolStripMenuItem File_Open {
			get { return m_miFile_Open; }
		}
		internal ToolStripMenuItem File_Close {
			get { return m_miFile_Close; }
		}
		internal ToolStripMenuItem File_Save {
			get { return m_miFile_Save; }
		}
		internal ToolStripMenuItem File_SaveAs {
			get { return m_miFile_SaveAs; }
		}
		internal ToolStripMenuItem File_SwitchMode {
			get { return m_miFile_SwitchMode; }
		}
		internal ToolStripMenuItem File_LaunchWizard {
			get { return m_miFile_LaunchWizard; }
		}
		internal ToolStripMenuItem File_PageSetup {
			get { return m_miFile_PageSetup; }
		}
		internal ToolStripMenuItem File_PrintPreview {
			get { return m_miFile_PrintPreview; }
		}
		internal ToolStripMenuItem File_Print {
			get { return m_miFile_Print; }
		}
		internal ToolStripMenuItem File_Exit {
			get { return m_miFile_Exit; }
		}

		internal ToolStripMenuItem Edit_Revert {
			get { return m_miEdit_Revert; }
		}

		internal ToolStripMenuItem View_UserGroups {
			get { return m_miView_UserGroups; }
		}
		internal ToolStripMenuItem View_Files {
            get { return m_miView_Files; }
		}
		internal ToolStripMenuItem View_Settings {
			get { return m_miView_Settings; }
		}
		internal ToolStripMenuItem View_Signatures {
			get { return m_miView_Signatures; }
		}
		internal ToolStripMenuItem View_Documents {
			get { return m_miView_Documents; }
		}
		internal ToolStripMenuItem View_Thumbnails {
			get { return m_miView_Thumbnails; }
		}
		internal ToolStripMenuItem View_BestFit {
			get { return m_miView_BestFit; }
		}
		internal ToolStripMenuItem View_ActualSize {
			get { return m_miView_ActualSize; }
		}
		internal ToolStripMenuItem View_Rotate {
			get { return m_miView_Rotate; }
		}
		internal ToolStripMenuItem View_Zoom {
			get { return m_miView_Zoom; }
		}
		internal ToolStripMenuItem View_NextPage {
			get { return m_miView_NextPage; }
		}
		internal ToolStripMenuItem View_PrevPage {
			get { return m_miView_PrevPage; }
		}
		internal ToolStripMenuItem View_ToolBars {
			get { return m_miView_ToolBars; }
		}
		internal ToolStripMenuItem ToolBars_Standard {
			get { return m_miToolBars_Standard; }
		}
		internal ToolStripMenuItem ToolBars_Viewer {
			get { return m_miToolBars_Viewer; }
		}

		internal ToolStripMenuItem Tools_Options {
			get { return m_miTools_Options; }
		}
		internal ToolStripMenuItem Tools_CertificateManager {
			get { return m_miTools_CertificateManager; }
		}

		internal ToolStripMenuItem Help {
			get { return m_miHelp; }
		}
		internal ToolStripMenuItem Help_Contents {
			get { return m_miHelp_Contents; }
		}
		internal ToolStripMenuItem Help_Support {
			get { return m_miHelp_Support; }
		}
        internal ToolStripMenuItem Help_BuyNow {
            get { return m_miHelp_BuyNow; }
        }
        internal ToolStripMenuItem Help_Login {
            get { return m_miHelp_Login; }
        }
        internal ToolStripMenuItem Help_RegisterAlias
        {
            get { return m_miHelp_RegisterAlias; }
        }
        internal ToolStripMenuItem Help_VerifyLicense {
            get { return m_miHelp_VerifyLicense; }
        }
		internal ToolStripMenuItem Help_Updates {
			get { return m_miHelp_Updates; }
		}
		internal ToolStripMenuItem Help_About {
			get { return m_miHelp_About; }
		}
		internal ToolStripMenuItem Help_Contact {
			get { return m_miHelp_Contact; }
		}
		internal ToolStripMenuItem SwitchMode {
			get { return m_miSwitchMode; }
		}
		internal ToolStripMenuItem BuyTaceoNow {
			get { return m_miBuyTaceoNow; }
		}
        /// <summary>
        /// Return the Edit drop-down separators so other code can insert items relative to them.
        /// </summary>
        internal ToolStripSeparator GroupsPlaceholder {
            get { return m_miEditGroupsSeparator; }
        }
        internal ToolStripSeparator FoldersPlaceholder {
            get { return m_miEditFoldersSeparator; }
        }
        internal ToolStripSeparator FilesPlaceholder {
            get { return m_miEditFilesSeparator; }
        }
        internal ToolStripSeparator SignaturesPlaceholder {
            get { return m_miEditSignaturesSeparator; }
        }
		#endregion
        #region User Interface Methods
        /// <summary>
        /// Re-reads the Revert flag each time the menu bar is activated, so the item reflects the
        /// envelope's state at that moment rather than as of the last RefreshView. It does nothing
        /// while the bar has no hosting form.
        /// </summary>
        private void TaceoMenuBar_MenuActivate(object sender, EventArgs e) {
            if (this.Taceo == null) {
				return;
			}
            Edit_Revert.Enabled = this.Taceo.CanRevertEnvelope;
        }
        
        #endregion
	}
}
