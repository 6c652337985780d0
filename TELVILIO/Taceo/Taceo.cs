namespace TELVILIO.Taceo
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	using ZalraRio;

	using TELVILIO.Licensing;
	using TELVILIO.Taceo.Core;
	using TELVILIO.Taceo.Components;
	using TELVILIO.Taceo.Components.CommandBars;
	using TELVILIO.Taceo.Components.Editor;
	using TELVILIO.Taceo.Components.Viewer;
	using TELVILIO.Taceo.Components.Wizard;

	/// <summary>
	/// The main window of the desktop program. It hosts the content panel (menu bar, tool bars,
	/// editor and viewer, status bar) and the wizard, shows one of the three modes, and owns the
	/// command of the open container. The panes ask it what the container's rights allow.
	/// </summary>
	public class Taceo : Form
	{
		private ContentPanel m_ContentPanel;
		private TaceoWizard m_TaceoWizard;

		private CryptoCommand m_objCommand;
		private TaceoHelp m_objHelp;
		private TaceoDisplayMode m_eDisplayMode = TaceoDisplayMode.Editor;
		private RMCElement m_objActiveDocument;
		private PageSettings m_objPageSettings = new PageSettings();
		/// <summary>
		/// The window's size in the editor and viewer, given back when the wizard (640 x 480) leaves.
		/// </summary>
		private Size m_szContent;

		/// <summary>
		/// True while the window changes modes; the menu bar refuses file commands meanwhile.
		/// </summary>
		internal bool _switchingModes = false;

		/// <summary>
		/// The splitter positions the user last chose in the editor and the viewer.
		/// </summary>
		internal int m_nGroupsSplitterDistance = -1;
		internal int m_nMembersSplitterDistance = -1;
		internal int m_nTimelineSplitterDistance = -1;
		internal int m_nFilesSplitterDistance = -1;
		internal int m_nSignaturesSplitterDistance = -1;
		internal int m_nThumbnailsSplitterDistance = -1;
		internal int m_nDocumentsSplitterDistance = -1;

		public Taceo()
		{
			InitializeComponent();

			m_objCommand = new CryptoCommand(this);
			m_objCommand.ContainerUpdated += new EventHandler(Command_OnContainerUpdated);
			m_objHelp = new TaceoHelp(this);
			MessageManager.DefaultOwner = AliasValidator.DefaultOwner = this;

			Editor.InitializeView();
			Editor.Command = m_objCommand;
			Viewer.InitializeView();

			if (Preferances.WizardMode)
				SetDisplayMode(TaceoDisplayMode.Wizard);
			else if (Preferances.ViewerMode)
				SetDisplayMode(TaceoDisplayMode.Viewer);
			else
				SetDisplayMode(TaceoDisplayMode.Editor);
		}

		private void InitializeComponent()
		{
			this.m_ContentPanel = new ContentPanel();
			this.m_TaceoWizard = new TaceoWizard();
			this.SuspendLayout();
			this.m_ContentPanel.Dock = DockStyle.Fill;
			this.m_ContentPanel.Name = "m_ContentPanel";
			this.m_TaceoWizard.Dock = DockStyle.Fill;
			this.m_TaceoWizard.Name = "m_TaceoWizard";
			this.m_TaceoWizard.Visible = false;
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(800, 600);
			this.Controls.Add(this.m_ContentPanel);
			this.Controls.Add(this.m_TaceoWizard);
			this.MainMenuStrip = this.m_ContentPanel.TaceoMenuBar;
			this.Name = "Taceo";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Taceo";
			this.ResumeLayout(false);
		}

		#region Properties

		internal TaceoDisplayMode DisplayMode
		{
			get { return m_eDisplayMode; }
		}

		internal CryptoCommand Command
		{
			get { return m_objCommand; }
		}

		internal TaceoPrefs Preferances
		{
			get { return TaceoPrefs.pSingle; }
		}

		internal TaceoWizard Wizard
		{
			get { return m_TaceoWizard; }
		}

		internal TaceoViewer Viewer
		{
			get { return m_ContentPanel.Viewer; }
		}

		internal TaceoEditor Editor
		{
			get { return m_ContentPanel.Editor; }
		}

		internal TaceoMenuBar TaceoMenuBar
		{
			get { return m_ContentPanel.TaceoMenuBar; }
		}

		internal TaceoToolBar TaceoToolBar
		{
			get { return m_ContentPanel.TaceoToolBar; }
		}

		internal ViewerToolBar ViewerToolBar
		{
			get { return m_ContentPanel.ViewerToolBar; }
		}

		internal bool ShowStatusBar
		{
			get { return m_ContentPanel.TaceoStatusBar.Visible; }
			set { m_ContentPanel.TaceoStatusBar.Visible = value; }
		}

		/// <summary>
		/// The document the viewer shows.
		/// </summary>
		internal RMCElement ActiveDocument
		{
			get { return m_objActiveDocument; }
			set { m_objActiveDocument = value; }
		}

		/// <summary>
		/// Splitter moves are not remembered while the window is minimized or maximized, or while
		/// it changes modes.
		/// </summary>
		internal bool IgnoreResizeEvents
		{
			get { return _switchingModes || WindowState != FormWindowState.Normal; }
		}

		#endregion

		#region What the container's rights allow

		internal bool CanCreateEnvelope
		{
			// Creating needs an author alias; NewEnvelope asks for one when there is none.
			get { return true; }
		}

		internal bool CanOpenEnvelope
		{
			get { return true; }
		}

		internal bool CanCloseEnvelope
		{
			get { return !Command.IsClosed; }
		}

		internal bool CanSaveEnvelope
		{
			get { return !Command.IsClosed; }
		}

		internal bool CanEditEnvelope
		{
			get { return !Command.IsClosed; }
		}

		internal bool CanRevertEnvelope
		{
			get { return Command.IsDirty && Command.Container.pOriginalFileName != null && System.IO.File.Exists(Command.Container.pOriginalFileName); }
		}

		internal bool CanPrintDocument
		{
			get { return DisplayMode == TaceoDisplayMode.Viewer && ActiveDocument != null && CanPrintElement(ActiveDocument); }
		}

		private bool IsPermitted(RMCElement element, RightsFieldID field, bool resolveUnsupported)
		{
			if (element == null || Command.IsClosed)
				return false;
			return Command.Container.pAuthor.IsPermitted(element, field, true, resolveUnsupported);
		}

		internal bool CanSeeElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.VISIBLE, true);
		}

		/// <summary>
		/// Adding below a rights group adds a group; below anything else, files.
		/// </summary>
		internal bool CanAddElement(RMCElement element)
		{
			return IsPermitted(element, element is RMCRightsGroupNode ? RightsFieldID.ADD_RIGHTS_GROUPS : RightsFieldID.ADD_FILES, false);
		}

		internal bool CanDeleteElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.DELETE, false);
		}

		internal bool CanRenameElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.RENAME, false);
		}

		internal bool CanEditElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.EDIT, false);
		}

		internal bool CanAddSignatureRequest(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.ADD_SIGLINES, false);
		}

		internal bool CanSignSignatureRequest(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.SIGN, false);
		}

		internal bool CanViewElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.VIEWABLE, false);
		}

		internal bool CanPrintElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.PRINT, false);
		}

		internal bool CanExportElement(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.EXPORT, false);
		}

		internal bool CanSeeThumbnails(RMCElement element)
		{
			return IsPermitted(element, RightsFieldID.SHOW_THUMBNAILS, false);
		}

		internal bool CanRenderElement(RMCElement element)
		{
			return CanViewElement(element);
		}

		internal string GetReasonCannotRenderElement(RMCElement element)
		{
			if (element == null || Command.IsClosed)
				return string.Empty;
			return Command.Container.pAuthor.GetPermissionsFailureString(element, RightsFieldID.VIEWABLE, true, false);
		}

		#endregion

		#region Container

		/// <summary>
		/// A new container needs an author: one of this machine's aliases, which the alias check
		/// affirms.
		/// </summary>
		internal void NewEnvelope()
		{
			if (!CloseEnvelope() || !AliasValidator.AffirmUsableAliases(this))
				return;

			IList aliases = LicenseClientAPI.pSingle.pValidAliasNames;
			string author = null;
			if (aliases.Count == 1)
				author = (string)aliases[0];
			else if (aliases.Count > 1)
				author = MessageManager.SelectAddress(this, Blather.String("SelectAuthorMessage"), aliases);
			if (author == null || author.Length == 0)
				return;

			try
			{
				Command.NewContainer(author);
			}
			catch (Exception ex)
			{
				MessageManager.Exception(this, Blather.String("NewContainerFailed"), ex);
			}
		}

		internal void OpenEnvelope()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Taceo (*.ecc)|*.ecc|All Files (*.*)|*.*";
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				OpenEnvelope(dlg.FileName);
			}
		}

		/// <summary>
		/// Opens the container file; only a recipient's alias on this machine can open it.
		/// </summary>
		public void OpenEnvelope(string fileName)
		{
			if (!CloseEnvelope() || !AliasValidator.AffirmUsableAliases(this))
				return;

			try
			{
				Command.OpenContainer(fileName);
			}
			catch (Exception ex)
			{
				MessageManager.Exception(this, Blather.String("MessageOpenFail"), ex);
			}
		}

		/// <summary>
		/// Closes the open container, after asking to save its changes. False when the user
		/// cancelled.
		/// </summary>
		internal bool CloseEnvelope()
		{
			if (Command.IsClosed)
				return true;
			if (!SaveChanges())
				return false;
			Command.CloseContainer();
			return true;
		}

		/// <summary>
		/// Asks whether to save unsaved changes. False when the user cancelled or saving failed.
		/// </summary>
		private bool SaveChanges()
		{
			if (!Command.IsDirty)
				return true;
			DialogResult result = MessageManager.ExtendedConfirm(this, Blather.String("DialogSave"), Blather.String("SaveChangesMessage"), false);
			if (result == DialogResult.Cancel)
				return false;
			if (result == DialogResult.Yes)
				return Save();
			return true;
		}

		internal bool Save()
		{
			BeginSave();
			DialogResult result = Command.SaveContainer(Preferances.AllowServerKey);
			EndSave();
			return Saved(result);
		}

		internal bool SaveAs()
		{
			BeginSave();
			DialogResult result = Command.SaveContainerAs(Preferances.AllowServerKey);
			EndSave();
			return Saved(result);
		}

		private bool Saved(DialogResult result)
		{
			if (result == DialogResult.No)
				MessageManager.Error(this, Blather.String("MessageSaveFail"));
			return result == DialogResult.Yes;
		}

		/// <summary>
		/// One window holds one container.
		/// </summary>
		internal void SaveAll()
		{
			Save();
		}

		/// <summary>
		/// Drops the unsaved changes: the container is read again from its file.
		/// </summary>
		internal void Revert()
		{
			if (!CanRevertEnvelope)
				return;
			try
			{
				Command.OpenContainer(Command.Container.pOriginalFileName);
			}
			catch (Exception ex)
			{
				MessageManager.Exception(this, Blather.String("MessageOpenFail"), ex);
			}
		}

		internal void BeginSave()
		{
			DisableInterface();
		}

		internal void EndSave()
		{
			EnableInterface();
		}

		internal void DisableInterface()
		{
			UseWaitCursor = true;
			m_ContentPanel.Enabled = false;
		}

		internal void EnableInterface()
		{
			m_ContentPanel.Enabled = true;
			UseWaitCursor = false;
		}

		private void Command_OnContainerUpdated(object sender, EventArgs e)
		{
			ContainerChangeArgs change = (ContainerChangeArgs)e;
			if (change.Change == ContainerChanges.OTHER || change.Change == ContainerChanges.CLOSE)
			{
				ActiveDocument = null;
				if (change.Change == ContainerChanges.CLOSE)
					Viewer.CloseEnvelope();
				Viewer.InitializeView();
				Viewer.RefreshView();
			}
			Text = Command.IsClosed ? "Taceo" : "Taceo - " + System.IO.Path.GetFileName(Command.Container.pOriginalFileName == null ? Blather.String("UntitledContainer") : Command.Container.pOriginalFileName) + (Command.IsDirty ? " *" : "");
			RefreshCommandBars();
		}

		#endregion

		#region Printing

		internal void PageSetup()
		{
			using (PageSetupDialog dlg = new PageSetupDialog())
			{
				dlg.PageSettings = m_objPageSettings;
				dlg.ShowDialog(this);
			}
		}

		internal void PrintPreview()
		{
			if (!CanPrintDocument)
				return;
			using (PrintDocument document = CreatePrintDocument())
			using (PrintPreviewDialog dlg = new PrintPreviewDialog())
			{
				dlg.Document = document;
				dlg.ShowDialog(this);
			}
		}

		internal void Print()
		{
			if (!CanPrintDocument)
			{
				MessageManager.RightsDenial(this, Blather.String("MessageRightsFail"));
				return;
			}
			using (PrintDocument document = CreatePrintDocument())
			using (PrintDialog dlg = new PrintDialog())
			{
				dlg.Document = document;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					document.Print();
			}
		}

		/// <summary>
		/// Prints the active document's pages, each scaled into the margins.
		/// </summary>
		private PrintDocument CreatePrintDocument()
		{
			PrintDocument document = new PrintDocument();
			document.DocumentName = ActiveDocument.pName;
			document.DefaultPageSettings = m_objPageSettings;
			DocViewer viewer = ActiveDocument is RMCFileNode ? ((RMCFileNode)ActiveDocument).GetDocViewer() : ((RMCMultiFileNode)ActiveDocument).GetDocViewer();
			int[] next = new int[1];
			document.BeginPrint += delegate(object sender, PrintEventArgs e) { next[0] = 0; };
			document.PrintPage += delegate(object sender, PrintPageEventArgs e)
			{
				DocViewer.Page page = viewer.GetPage(next[0]++);
				Rectangle bounds = e.MarginBounds;
				float scale = Math.Min((float)bounds.Width / page.pWidth, (float)bounds.Height / page.pHeight);
				e.Graphics.TranslateTransform(bounds.X, bounds.Y);
				e.Graphics.ScaleTransform(scale, scale);
				page.Draw(e.Graphics);
				e.HasMorePages = next[0] < viewer.pTotalPages;
			};
			return document;
		}

		#endregion

		#region Modes

		private void SetDisplayMode(TaceoDisplayMode mode)
		{
			_switchingModes = true;
			SuspendLayout();
			bool wizard = mode == TaceoDisplayMode.Wizard;
			if (wizard && m_eDisplayMode != TaceoDisplayMode.Wizard)
				m_szContent = ClientSize;
			else if (!wizard && m_eDisplayMode == TaceoDisplayMode.Wizard && !m_szContent.IsEmpty)
				ClientSize = m_szContent;
			m_eDisplayMode = mode;

			m_TaceoWizard.Visible = wizard;
			m_ContentPanel.Visible = !wizard;
			if (wizard)
			{
				ClientSize = new Size(640, 480);
				// The wizard lets go of the command when it is left: it gets it back each time.
				m_TaceoWizard.Command = m_objCommand;
				m_TaceoWizard.Enabled = true;
				m_TaceoWizard.MoveToStart();
			}
			else
			{
				Editor.Visible = mode == TaceoDisplayMode.Editor;
				Viewer.Visible = mode == TaceoDisplayMode.Viewer;
				ViewerToolBar.Visible = mode == TaceoDisplayMode.Viewer && !ViewerToolBar.Hidden;
				TaceoToolBar.Visible = !TaceoToolBar.Hidden;
				if (mode == TaceoDisplayMode.Viewer)
					Viewer.RefreshView();
			}

			Preferances.WizardMode = wizard;
			Preferances.ViewerMode = mode == TaceoDisplayMode.Viewer;

			ResumeLayout();
			_switchingModes = false;
			RefreshCommandBars();
		}

		internal void EditorToViewer()
		{
			SetDisplayMode(TaceoDisplayMode.Viewer);
		}

		internal void ViewerToEditor()
		{
			SetDisplayMode(TaceoDisplayMode.Editor);
		}

		internal void EditorToWizard()
		{
			if (AffirmWizardEnvelope())
				SetDisplayMode(TaceoDisplayMode.Wizard);
		}

		internal void ViewerToWizard()
		{
			if (AffirmWizardEnvelope())
				SetDisplayMode(TaceoDisplayMode.Wizard);
		}

		/// <summary>
		/// The wizard works on an open container with a "Recipients" group, to which it gives the
		/// rights chosen in it: a new container when none is open. False when there is none.
		/// </summary>
		private bool AffirmWizardEnvelope()
		{
			if (Command.IsClosed)
				NewEnvelope();
			if (Command.IsClosed)
				return false;
			if (Command.RootRightsGroup.FindRightsGroup("Recipients", true) == null)
			{
				bool dirty = Command.IsDirty;
				Command.AddRightsGroup(Command.RootRightsGroup, "Recipients");
				if (!dirty)
					Command.CleanContainer();
			}
			return true;
		}

		/// <summary>
		/// Started in the wizard, the window gets the wizard its container once it shows; without
		/// one the editor takes over.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (DisplayMode == TaceoDisplayMode.Wizard && !AffirmWizardEnvelope())
				SetDisplayMode(TaceoDisplayMode.Editor);
		}

		/// <summary>
		/// The wizard is done: closing it (close true) closes the program, which asks to save
		/// unsaved changes; otherwise the editor takes over. True when the wizard stays, because
		/// the user cancelled.
		/// </summary>
		internal bool OnWizardFinished(bool close)
		{
			if (!close)
			{
				SetDisplayMode(TaceoDisplayMode.Editor);
				return false;
			}
			ExitTaceo();
			return !IsDisposed;
		}

		internal void RefreshCommandBars()
		{
			TaceoMenuBar.RefreshView();
			if (DisplayMode == TaceoDisplayMode.Viewer)
				ViewerToolBar.RefreshView();
		}

		#endregion

		#region Tools and help

		internal void ShowCertificateManager()
		{
			using (CertDialog dlg = new CertDialog())
			{
				dlg.ShowDialog(this);
			}
		}

		internal void ShowOptionsDialog(string page)
		{
			using (TELVILIO.Taceo.Dialogs.OptionsDialog dlg = new TELVILIO.Taceo.Dialogs.OptionsDialog(page))
			{
				dlg.ShowDialog(this);
			}
		}

		internal void ShowHelp(string url)
		{
			WebStart.LaunchBrowser(url);
		}

		internal void CheckForUpdates()
		{
			m_objHelp.MenuUpdates();
		}

		#endregion

		#region Closing

		internal void ExitTaceo()
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && MessageManager.DefaultOwner == this)
				MessageManager.DefaultOwner = null;
			if (disposing && AliasValidator.DefaultOwner == this)
				AliasValidator.DefaultOwner = null;
			base.Dispose(disposing);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (!e.Cancel && !SaveChanges())
				e.Cancel = true;
		}

		#endregion
	}
}
