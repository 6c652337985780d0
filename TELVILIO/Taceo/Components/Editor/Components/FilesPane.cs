/*! \file	FilesPane.cs
 *  \brief	UI Component for the files of the open container.  Files and folders are added through
 *          the container's RMCFilesAPI, removed through RMContainer and renamed in place; every
 *          change marks the container dirty through the Taceo.Core.CryptoCommand.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZalraRio;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Core;

namespace TELVILIO.Taceo.Components.Editor.Components
{
	/// <summary>
	/// Pane listing the folders and files of the open container, folders first under each parent.
	/// </summary>
	public class FilesPane : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView m_tvView;
		private System.Windows.Forms.ToolStrip m_tsToolBar;
		private TELVILIO.Taceo.Controls.PaneLabel m_msMenuBar;
		private System.Windows.Forms.ToolStripButton m_tiAddFiles;
		private System.Windows.Forms.ToolStripButton m_tiAddFolder;
		private System.Windows.Forms.ToolStripButton m_tiRemove;
		private System.Windows.Forms.ContextMenuStrip m_cmMenu;
		private System.Windows.Forms.ToolStripMenuItem m_miAddFiles;
		private System.Windows.Forms.ToolStripMenuItem m_miAddFolder;
		private System.Windows.Forms.ToolStripMenuItem m_miRemove;
		private System.Windows.Forms.ToolStripSeparator m_miSeparator;
		private System.Windows.Forms.ToolStripMenuItem m_miRename;
		private System.Windows.Forms.ImageList m_lstImages;
		private System.Windows.Forms.ToolStripMenuItem m_miTaceoMenuBar_AddFiles;
		private System.Windows.Forms.ToolStripMenuItem m_miTaceoMenuBar_AddFolder;

		/// <summary>
		/// Maps each shown element to its TreeNode, so the selection survives a rebuild.
		/// </summary>
		private Hashtable		m_htNodes = new Hashtable();
		private CryptoCommand	m_objCommand;	//!< Command interface this pane works with.

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The owning Taceo window: the command's, or the hosting form while no command is set.
		/// </summary>
		internal Taceo Taceo
		{
			get
			{
				if (Command != null)
					return Command.Taceo;
				return this.TopLevelControl as Taceo;
			}
		}

		/// <summary>
		/// The command of the open container. Setting it moves the event handlers to the new command
		/// and rebuilds the tree.
		/// </summary>
		internal CryptoCommand Command
		{
			get { return m_objCommand; }
			set
			{
				if (m_objCommand != null)
				{
					m_objCommand.ContainerUpdated		-= new EventHandler(Command_OnContainerUpdated);
					m_objCommand.DefaultUserChanged		-= new EventHandler(Command_OnDefaultUserChanged);
					m_objCommand.TimeMarkerChanged		-= new EventHandler(Command_OnTimeMarkerChanged);
					this.Enabled = false;
				}

				m_objCommand = value;

				if (m_objCommand != null)
				{
					m_objCommand.ContainerUpdated		+= new EventHandler(Command_OnContainerUpdated);
					m_objCommand.DefaultUserChanged		+= new EventHandler(Command_OnDefaultUserChanged);
					m_objCommand.TimeMarkerChanged		+= new EventHandler(Command_OnTimeMarkerChanged);
					this.Enabled = true;
				}

				RefreshView();
			}
		}

		public FilesPane()
		{
			InitializeComponent();
			InitializeResources();

			this.DoubleBuffered = true;
			// The pane stays disabled until a command with an open container is supplied.
			this.Enabled = false;
			m_tsToolBar.Enabled = false;
		}

		/// <summary>
		/// Call once, after the pane is hosted so that Taceo resolves: puts Add Folder after the Edit
		/// menu's folders placeholder and Add Files after its files placeholder. Each item's Tag holds
		/// the toolbar button it forwards to.
		/// </summary>
		internal void InitializeCommands()
		{
			m_miTaceoMenuBar_AddFolder = new ToolStripMenuItem(m_miAddFolder.Text, m_miAddFolder.Image, new EventHandler(Command_Click), "m_miTaceoMenuBar_AddFolder");
			m_miTaceoMenuBar_AddFolder.Tag = m_tiAddFolder;
			Taceo.TaceoMenuBar.Edit.DropDownItems.Insert(Taceo.TaceoMenuBar.Edit.DropDownItems.IndexOf(Taceo.TaceoMenuBar.FoldersPlaceholder) + 1, m_miTaceoMenuBar_AddFolder);

			m_miTaceoMenuBar_AddFiles = new ToolStripMenuItem(m_miAddFiles.Text, m_miAddFiles.Image, new EventHandler(Command_Click), "m_miTaceoMenuBar_AddFiles");
			m_miTaceoMenuBar_AddFiles.Tag = m_tiAddFiles;
			Taceo.TaceoMenuBar.Edit.DropDownItems.Insert(Taceo.TaceoMenuBar.Edit.DropDownItems.IndexOf(Taceo.TaceoMenuBar.FilesPlaceholder) + 1, m_miTaceoMenuBar_AddFiles);

			Taceo.TaceoMenuBar.Edit.DropDownOpening += new EventHandler(Command_DropDownOpening);
		}

		private void InitializeResources()
		{
			// These keys must match the image keys given to the tree nodes.
			m_lstImages.Images.Add("Folder", TELVILIO.Taceo.Properties.Resources.Open);
			m_lstImages.Images.Add("File", TELVILIO.Taceo.Properties.Resources.File);

			m_miAddFiles.Text				= Blather.String("Editor_FilesPane_AddFiles_MenuItem");
			m_miAddFolder.Text				= Blather.String("Editor_FilesPane_AddFolder_MenuItem");
			m_miRemove.Text					= Blather.String("Editor_FilesPane_Remove_MenuItem");
			m_miRename.Text					= Blather.String("Editor_FilesPane_Rename_MenuItem");

			m_tiAddFiles.AccessibleName		= Blather.String("Editor_FilesPane_AddFiles_ToolItem_AccessibleName");
			m_tiAddFiles.Text				= Blather.String("Editor_FilesPane_AddFiles_ToolItem");
			m_tiAddFiles.ToolTipText		= Blather.String("Editor_FilesPane_AddFiles_ToolItem_ToolTipText");

			m_tiAddFolder.AccessibleName	= Blather.String("Editor_FilesPane_AddFolder_ToolItem_AccessibleName");
			m_tiAddFolder.Text				= Blather.String("Editor_FilesPane_AddFolder_ToolItem");
			m_tiAddFolder.ToolTipText		= Blather.String("Editor_FilesPane_AddFolder_ToolItem_ToolTipText");

			m_tiRemove.AccessibleName		= Blather.String("Editor_FilesPane_Remove_ToolItem_AccessibleName");
			m_tiRemove.Text					= Blather.String("Editor_FilesPane_Remove_ToolItem");
			m_tiRemove.ToolTipText			= Blather.String("Editor_FilesPane_Remove_ToolItem_ToolTipText");

			m_tvView.AccessibleName			= Blather.String("Editor_FilesPane_TreeView_AccessibleName");
			m_tsToolBar.AccessibleName		= Blather.String("Editor_FilesPane_ToolBar_AccessibleName");
			m_msMenuBar.LabelText			= Blather.String("Editor_FilesPane_Label");
			this.AccessibleName				= Blather.String("Editor_FilesPane_AccessibleName");
		}

		/// <summary>
		/// Rebuilds the tree from the container's files partition and selects again the element that
		/// was selected, if it is still shown.
		/// </summary>
		private void RefreshView()
		{
			RMCElement selected = SelectedElement;

			m_tvView.BeginUpdate();
			m_tvView.Nodes.Clear();
			m_htNodes.Clear();

			if (Command != null && Command.Container != null && !Command.IsClosed && Taceo != null)
				TreeNodesFromRMCNodes(m_tvView.Nodes, Command.Container.pAPIs.pFileAPI.GetRoot());

			m_tvView.ExpandAll();
			m_tvView.EndUpdate();

			if (selected != null && m_htNodes[selected] != null)
				m_tvView.SelectedNode = m_htNodes[selected] as TreeNode;

			RefreshCommands();
		}

		/// <summary>
		/// Adds the children of parent the user may see, folders before files. A hidden element hides
		/// its whole subtree.
		/// </summary>
		private void TreeNodesFromRMCNodes(TreeNodeCollection nodes, RMCElement parent)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (RMCElement child in parent)
				{
					bool isFolder = child is RMCFolderNode;
					if (isFolder != (pass == 0) || !Taceo.CanSeeElement(child))
						continue;

					TreeNode node = new TreeNode(child.pName);
					node.Tag = child;
					node.ImageKey = node.SelectedImageKey = isFolder ? "Folder" : "File";
					nodes.Add(node);
					m_htNodes[child] = node;

					TreeNodesFromRMCNodes(node.Nodes, child);
				}
			}
		}

		/// <summary>
		/// Enables each command for the selected element. With no open container the toolbar and
		/// the context menu are disabled.
		/// </summary>
		private void RefreshCommands()
		{
			if (Taceo == null || Command == null || Command.IsClosed || Command.Container == null)
			{
				m_tsToolBar.Enabled = false;
				m_cmMenu.Enabled = false;
				if (m_miTaceoMenuBar_AddFiles != null)
					m_miTaceoMenuBar_AddFiles.Enabled = m_miTaceoMenuBar_AddFolder.Enabled = false;
				return;
			}

			RMCElement selected = SelectedElement;

			bool bAdd = Taceo.CanAddElement(AddCursor);
			bool bRemove = selected != null && Taceo.CanDeleteElement(selected);
			bool bRename = selected != null && Taceo.CanRenameElement(selected);

			m_tsToolBar.Enabled = true;
			m_cmMenu.Enabled = true;

			if (m_miTaceoMenuBar_AddFiles != null)
				m_miTaceoMenuBar_AddFiles.Enabled = m_miTaceoMenuBar_AddFolder.Enabled = bAdd;

			m_miAddFiles.Enabled = m_miAddFolder.Enabled = bAdd;
			m_tiAddFiles.Enabled = m_tiAddFolder.Enabled = bAdd;
			m_miRemove.Enabled = m_tiRemove.Enabled = bRemove;
			m_miRename.Enabled = bRename;
		}

		/// <summary>
		/// The element of the selected node, or null.
		/// </summary>
		private RMCElement SelectedElement
		{
			get { return (m_tvView.SelectedNode == null) ? null : m_tvView.SelectedNode.Tag as RMCElement; }
		}

		/// <summary>
		/// Where new files go: the selected folder, the folder holding the selected file, or else the
		/// files partition.
		/// </summary>
		private RMCElement AddCursor
		{
			get
			{
				RMCElement cursor = SelectedElement;
				if (cursor != null && !(cursor is RMCFolderNode))
					cursor = cursor.pParent;
				if (!(cursor is RMCFolderNode))
					cursor = Command.Container.pAPIs.pFileAPI.GetRoot();
				return cursor;
			}
		}

		/// <summary>
		/// Imports each path (a file, or a folder with its contents) under cursor, then marks the
		/// container dirty. Files that could not be imported are listed to the user afterwards.
		/// </summary>
		private void ImportPaths(RMCElement cursor, string[] paths)
		{
			ArrayList errors = new ArrayList();

			Taceo.DisableInterface();
			try
			{
				foreach (string path in paths)
					Command.Container.pAPIs.pFileAPI.Import(cursor, path, CryptoCommand.ImportFlags, errors, null, ModalPrintProgress.ConstructFromTaceo(this));
			}
			catch (Exception ex)
			{
				MessageManager.Exception(Taceo, Blather.String("Editor_FilesPane_ImportFailed"), ex);
			}
			finally
			{
				Taceo.EnableInterface();
			}

			Command.DirtyContainer();
			RefreshView();

			if (errors.Count > 0)
			{
				string[] names = new string[errors.Count];
				for (int i = 0; i < errors.Count; i++)
				{
					RMCFilesAPI.ImportException error = (RMCFilesAPI.ImportException) errors[i];
					names[i] = error.pFileName + " (" + Blather.String("ImportException_" + error.pType.ToString()) + ")";
				}
				MessageManager.LargeError(Taceo, Blather.String("Editor_FilesPane_ImportFailed"), names);
			}
		}

		private void TryAddFiles()
		{
			RMCElement cursor = AddCursor;
			if (!Taceo.CanAddElement(cursor))
			{
				MessageManager.RightsDenial(Taceo, Blather.String("MessageRightsFail"));
				return;
			}

			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Multiselect = true;
				dlg.Title = Blather.String("Editor_FilesPane_AddFiles_DialogTitle");
				if (dlg.ShowDialog(Taceo) == DialogResult.OK)
					ImportPaths(cursor, dlg.FileNames);
			}
		}

		private void TryAddFolder()
		{
			RMCElement cursor = AddCursor;
			if (!Taceo.CanAddElement(cursor))
			{
				MessageManager.RightsDenial(Taceo, Blather.String("MessageRightsFail"));
				return;
			}

			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.Description = Blather.String("Editor_FilesPane_AddFolder_DialogTitle");
				dlg.ShowNewFolderButton = false;
				if (dlg.ShowDialog(Taceo) == DialogResult.OK)
					ImportPaths(cursor, new string[] { dlg.SelectedPath });
			}
		}

		/// <summary>
		/// Removes element and everything beneath it from the container, deepest first, so that no
		/// child stays registered in the container without a parent.
		/// </summary>
		private void TryRemove(RMCElement element)
		{
			if (element == null || Command == null || Command.Container == null)
				return;

			if (!Taceo.CanDeleteElement(element))
			{
				MessageManager.RightsDenial(Taceo, Blather.String("MessageRightsFail"));
				return;
			}

			Command.RemoveElementTree(element);
			Command.DirtyContainer();
			RefreshView();
		}

		#region Event Handlers

		private void Command_OnContainerUpdated(object sender, EventArgs e)
		{
			ContainerChangeArgs change = e as ContainerChangeArgs;

			// CLOSE empties the tree, NONE and SAVE leave it as it is, and every other change
			// rebuilds it.
			if (change != null && change.Change == ContainerChanges.CLOSE)
			{
				m_tvView.Nodes.Clear();
				m_htNodes.Clear();
				m_tsToolBar.Enabled = false;
				m_cmMenu.Enabled = false;
				return;
			}

			if (change != null && (change.Change == ContainerChanges.NONE || change.Change == ContainerChanges.SAVE))
				return;

			RefreshView();
		}

		private void Command_OnDefaultUserChanged(object sender, EventArgs e)
		{
			// Visibility depends on the author, so the tree is rebuilt.
			RefreshView();
		}

		private void Command_OnTimeMarkerChanged(object sender, EventArgs e)
		{
			RefreshView();
		}

		private void m_tsToolBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag == null || Command == null)
				return;

			switch (((string) e.ClickedItem.Tag).ToUpper())
			{
				case "ADDFILES":	TryAddFiles();					break;
				case "ADDFOLDER":	TryAddFolder();					break;
				case "REMOVE":		TryRemove(SelectedElement);		break;
			}
		}

		private void m_miAddFiles_Click(object sender, EventArgs e)
		{
			TryAddFiles();
		}

		private void m_miAddFolder_Click(object sender, EventArgs e)
		{
			TryAddFolder();
		}

		private void m_miRemove_Click(object sender, EventArgs e)
		{
			TryRemove(SelectedElement);
		}

		private void m_miRename_Click(object sender, EventArgs e)
		{
			// BeginEdit goes through BeforeLabelEdit, which cancels it without the rename right.
			if (m_tvView.SelectedNode != null)
				m_tvView.SelectedNode.BeginEdit();
		}

		private void m_cmMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			RefreshCommands();
		}

		private void m_tvView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			RefreshCommands();
		}

		private void m_tvView_MouseDown(object sender, MouseEventArgs e)
		{
			// A click on empty space clears the selection, so that files can be added at the top.
			// A right click selects the node under it, because the context menu acts on the
			// selection.
			TreeNode node = m_tvView.GetNodeAt(e.X, e.Y);
			if (node == null || e.Button == MouseButtons.Right)
				m_tvView.SelectedNode = node;
			RefreshCommands();
		}

		private void m_tvView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.F2 && m_tvView.SelectedNode != null)
				m_tvView.SelectedNode.BeginEdit();
			else if (e.KeyData == Keys.Delete && m_tvView.SelectedNode != null)
				TryRemove(SelectedElement);
		}

		private void m_tvView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			RMCElement element = (e.Node == null) ? null : e.Node.Tag as RMCElement;
			if (element == null || Taceo == null || !Taceo.CanRenameElement(element))
				e.CancelEdit = true;
		}

		/// <summary>
		/// A cancelled, unchanged or blank label, or the name of a sibling, leaves the element as it
		/// is.
		/// </summary>
		private void m_tvView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			RMCElement element = (e.Node == null) ? null : e.Node.Tag as RMCElement;
			if (element == null || e.Label == null || e.Label == element.pName || e.Label.Trim().Length == 0
				|| !Taceo.CanRenameElement(element)
				|| (element.pParent != null && element.pParent.FindChildByName(e.Label) != null))
			{
				e.CancelEdit = true;
				return;
			}

			element.pName = e.Label;
			Command.DirtyContainer();
		}

		private void Command_DropDownOpening(object sender, EventArgs e)
		{
			RefreshCommands();
		}

		private void Command_Click(object sender, EventArgs e)
		{
			// The Edit menu item's Tag is the toolbar button; PerformClick does nothing while the
			// button is disabled.
			ToolStripButton button = ((ToolStripMenuItem) sender).Tag as ToolStripButton;
			if (button != null)
				button.PerformClick();
		}

		#endregion

		/// <summary>
		/// The title strip; the editor maximizes and restores the pane on its double-click.
		/// </summary>
		internal TELVILIO.Taceo.Controls.PaneLabel MenuBar { get { return m_msMenuBar; } }

		internal ContextMenuStrip Menu { get { return m_cmMenu; } }

		internal ToolStrip ToolBar { get { return m_tsToolBar; } }

		internal TreeView View { get { return m_tvView; } }

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_tvView = new System.Windows.Forms.TreeView();
			this.m_cmMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_miAddFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.m_miAddFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.m_miRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.m_miSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.m_miRename = new System.Windows.Forms.ToolStripMenuItem();
			this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
			this.m_tsToolBar = new System.Windows.Forms.ToolStrip();
			this.m_tiAddFiles = new System.Windows.Forms.ToolStripButton();
			this.m_tiAddFolder = new System.Windows.Forms.ToolStripButton();
			this.m_tiRemove = new System.Windows.Forms.ToolStripButton();
			this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
			this.m_cmMenu.SuspendLayout();
			this.m_tsToolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tvView
			// 
			this.m_tvView.AccessibleName = "FilesTreeView";
			this.m_tvView.ContextMenuStrip = this.m_cmMenu;
			this.m_tvView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tvView.HideSelection = false;
			this.m_tvView.ImageKey = "File";
			this.m_tvView.ImageList = this.m_lstImages;
			this.m_tvView.LabelEdit = true;
			this.m_tvView.Location = new System.Drawing.Point(0, 45);
			this.m_tvView.Margin = new System.Windows.Forms.Padding(2);
			this.m_tvView.Name = "m_tvView";
			this.m_tvView.SelectedImageKey = "File";
			this.m_tvView.Size = new System.Drawing.Size(225, 199);
			this.m_tvView.TabIndex = 2;
			this.m_tvView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_tvView_AfterLabelEdit);
			this.m_tvView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvView_AfterSelect);
			this.m_tvView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_tvView_BeforeLabelEdit);
			this.m_tvView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_tvView_MouseDown);
			this.m_tvView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_tvView_KeyUp);
			// 
			// m_cmMenu
			// 
			this.m_cmMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_miAddFiles,
			this.m_miAddFolder,
			this.m_miRemove,
			this.m_miSeparator,
			this.m_miRename});
			this.m_cmMenu.Name = "m_cmMenu";
			this.m_cmMenu.Size = new System.Drawing.Size(160, 98);
			this.m_cmMenu.Opening += new System.ComponentModel.CancelEventHandler(this.m_cmMenu_Opening);
			// 
			// m_miAddFiles
			// 
			this.m_miAddFiles.Image = global::TELVILIO.Taceo.Properties.Resources.File;
			this.m_miAddFiles.ImageTransparentColor = System.Drawing.Color.White;
			this.m_miAddFiles.Name = "m_miAddFiles";
			this.m_miAddFiles.Size = new System.Drawing.Size(159, 22);
			this.m_miAddFiles.Text = "Add Files";
			this.m_miAddFiles.Click += new System.EventHandler(this.m_miAddFiles_Click);
			// 
			// m_miAddFolder
			// 
			this.m_miAddFolder.Image = global::TELVILIO.Taceo.Properties.Resources.Open;
			this.m_miAddFolder.ImageTransparentColor = System.Drawing.Color.White;
			this.m_miAddFolder.Name = "m_miAddFolder";
			this.m_miAddFolder.Size = new System.Drawing.Size(159, 22);
			this.m_miAddFolder.Text = "Add Folder";
			this.m_miAddFolder.Click += new System.EventHandler(this.m_miAddFolder_Click);
			// 
			// m_miRemove
			// 
			this.m_miRemove.Image = global::TELVILIO.Taceo.Properties.Resources.Delete;
			this.m_miRemove.ImageTransparentColor = System.Drawing.Color.White;
			this.m_miRemove.Name = "m_miRemove";
			this.m_miRemove.Size = new System.Drawing.Size(159, 22);
			this.m_miRemove.Text = "Remove";
			this.m_miRemove.Click += new System.EventHandler(this.m_miRemove_Click);
			// 
			// m_miSeparator
			// 
			this.m_miSeparator.Name = "m_miSeparator";
			this.m_miSeparator.Size = new System.Drawing.Size(156, 6);
			// 
			// m_miRename
			// 
			this.m_miRename.Image = global::TELVILIO.Taceo.Properties.Resources.Rename;
			this.m_miRename.ImageTransparentColor = System.Drawing.Color.White;
			this.m_miRename.Name = "m_miRename";
			this.m_miRename.Size = new System.Drawing.Size(159, 22);
			this.m_miRename.Text = "Rename";
			this.m_miRename.Click += new System.EventHandler(this.m_miRename_Click);
			// 
			// m_lstImages
			// 
			this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
			this.m_lstImages.TransparentColor = System.Drawing.Color.White;
			// 
			// m_tsToolBar
			// 
			this.m_tsToolBar.AccessibleName = "FilesToolBar";
			this.m_tsToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_tsToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_tiAddFiles,
			this.m_tiAddFolder,
			this.m_tiRemove});
			this.m_tsToolBar.Location = new System.Drawing.Point(0, 20);
			this.m_tsToolBar.Name = "m_tsToolBar";
			this.m_tsToolBar.Size = new System.Drawing.Size(225, 25);
			this.m_tsToolBar.TabIndex = 1;
			this.m_tsToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_tsToolBar_ItemClicked);
			// 
			// m_tiAddFiles
			// 
			this.m_tiAddFiles.AccessibleName = "AddFiles";
			this.m_tiAddFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiAddFiles.Image = global::TELVILIO.Taceo.Properties.Resources.File;
			this.m_tiAddFiles.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiAddFiles.Name = "m_tiAddFiles";
			this.m_tiAddFiles.Size = new System.Drawing.Size(23, 22);
			this.m_tiAddFiles.Tag = "AddFiles";
			this.m_tiAddFiles.Text = "Add Files";
			// 
			// m_tiAddFolder
			// 
			this.m_tiAddFolder.AccessibleName = "AddFolder";
			this.m_tiAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiAddFolder.Image = global::TELVILIO.Taceo.Properties.Resources.Open;
			this.m_tiAddFolder.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiAddFolder.Name = "m_tiAddFolder";
			this.m_tiAddFolder.Size = new System.Drawing.Size(23, 22);
			this.m_tiAddFolder.Tag = "AddFolder";
			this.m_tiAddFolder.Text = "Add Folder";
			// 
			// m_tiRemove
			// 
			this.m_tiRemove.AccessibleName = "Remove";
			this.m_tiRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiRemove.Image = global::TELVILIO.Taceo.Properties.Resources.Delete;
			this.m_tiRemove.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiRemove.Name = "m_tiRemove";
			this.m_tiRemove.Size = new System.Drawing.Size(23, 22);
			this.m_tiRemove.Tag = "Remove";
			this.m_tiRemove.Text = "Remove";
			// 
			// m_msMenuBar
			// 
			this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_msMenuBar.Icon = global::TELVILIO.Taceo.Properties.Resources.Documents;
			this.m_msMenuBar.LabelText = "Files";
			this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
			this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2);
			this.m_msMenuBar.Name = "m_msMenuBar";
			this.m_msMenuBar.Size = new System.Drawing.Size(225, 20);
			this.m_msMenuBar.TabIndex = 0;
			this.m_msMenuBar.TabStop = false;
			// 
			// FilesPane
			// 
			this.AccessibleName = "FilesPane";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.m_tvView);
			this.Controls.Add(this.m_tsToolBar);
			this.Controls.Add(this.m_msMenuBar);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "FilesPane";
			this.Size = new System.Drawing.Size(225, 244);
			this.m_cmMenu.ResumeLayout(false);
			this.m_tsToolBar.ResumeLayout(false);
			this.m_tsToolBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
