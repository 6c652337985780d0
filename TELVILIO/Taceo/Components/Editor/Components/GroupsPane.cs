/*! \file	GroupsPane.cs
 *  \brief	UI Component for editing rights groups.  This component implements views and commands
 *          and mediates all methods neccessary to interact with a specific Taceo.Core.CryptoCommand.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ZalraRio;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Core;
using TELVILIO.Taceo.Components.Dialogs;

namespace TELVILIO.Taceo.Components.Editor.Components
{
	/// <summary>
	/// Pane for editing rights groups.
	/// </summary>
	public class GroupsPane : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Shows the rights-group hierarchy of the current container as a sorted, fully expanded
        /// tree, and lets the user add, remove and rename groups through the toolbar, the context
        /// menu, an extra Edit-menu item, inline label editing and F2. A CryptoCommand assigned
        /// through Command supplies the data; its update events make RefreshView rebuild the tree
        /// and the m_htNodes map from element to TreeNode. Selection is kept in step both ways:
        /// tree clicks call Command.SelectRightsGroup, and command selection changes move the tree
        /// selection, with m_bEventOff stopping each direction from echoing back. Every action is
        /// checked against Taceo's permission methods, both when enabling controls and again before
        /// acting.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView m_tvView;
        private System.Windows.Forms.ToolStrip m_tsToolBar;
        private TELVILIO.Taceo.Controls.PaneLabel m_msMenuBar;
        private System.Windows.Forms.ToolStripButton m_tiAddRightsGroup;
        private System.Windows.Forms.ToolStripButton m_tiRemoveRightsGroup;
        private System.Windows.Forms.ContextMenuStrip m_cmMenu;
        private System.Windows.Forms.ToolStripMenuItem m_miAddRightsGroup;
        private System.Windows.Forms.ToolStripMenuItem m_miRemoveRightsGroup;
        private System.Windows.Forms.ToolStripSeparator m_miSeparator;
        private System.Windows.Forms.ToolStripMenuItem m_miRenameRightsGroup;
        private System.Windows.Forms.ImageList m_lstImages;
        /// <summary>
        /// Null until InitializeCommands runs, which is why RefreshCommands checks it before
        /// setting Enabled.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_miTaceoMenuBar_AddRightsGroup;


        private RMCRightsGroupNode      m_objOldNode;
        /// <summary>
        /// Re-entry guard: while true, m_tvView_AfterSelect ignores selection changes, so
        /// selections made by code are not pushed back into the command.
        /// </summary>
        private bool                    m_bEventOff;
        private CryptoCommand		    m_objCommand;   //!< Command interface this pane works with.


		/*! \internal
		 *  \dispose
		 */
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released here, and only on an explicit Dispose, not
			// during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /*! \intern
         *  \brief  Access the owning Taceo application.
         */
        internal Taceo Taceo { 
            // Prefers the command's Taceo; before a command is assigned it falls back to the
            // top-level form, which must then be a Taceo for the cast to succeed.
            get { 
                if(Command != null) return Command.Taceo;
                else                return (Taceo) this.TopLevelControl;
            }
        }


        /*! \internal
         *  \brief  Initialize the Command interface to the dialog.
         */
        internal CryptoCommand Command { 
            get { return m_objCommand; }

            // Handlers are detached from the old command before the new one is stored, so a
            // replaced command no longer drives this pane.
            set { // Remove from old command
                
                if(m_objCommand != null) { 
                    m_objCommand.ContainerUpdated       -= new System.EventHandler(Command_OnContainerUpdated);
                    m_objCommand.RightsGroupUpdated     -= new RightsGroupUpdatedEventHandler(Command_OnRightsGroupUpdated);
                    m_objCommand.TimeMarkerChanged      -= new System.EventHandler(Command_OnTimeMarkerChanged);
                    m_objCommand.SelectedRightsGroupChanged -= new System.EventHandler(Command_OnSelectedRightsGroupChanged);
                    // Setting null leaves the pane disabled, and the RefreshView below then clears
                    // the tree.
                    this.Enabled = false;
                }

                // Store the new command
                m_objCommand = value;

                // Subscript to events
                if(m_objCommand != null) { 
                    // These four events are what keep the tree, the selection and the enabled
                    // commands current.
                    m_objCommand.ContainerUpdated       += new System.EventHandler(Command_OnContainerUpdated);
                    m_objCommand.RightsGroupUpdated     += new RightsGroupUpdatedEventHandler(Command_OnRightsGroupUpdated);
                    m_objCommand.TimeMarkerChanged      += new System.EventHandler(Command_OnTimeMarkerChanged);
                    m_objCommand.SelectedRightsGroupChanged += new System.EventHandler(Command_OnSelectedRightsGroupChanged);
                    this.Enabled = true;
                }

                // Refresh view
                RefreshView ();
            }
        }

        /// <summary>
        /// Maps each displayed element (the Tag) to its TreeNode. It is rebuilt on every
        /// RefreshView, so TreeNode references taken before a refresh are stale; look nodes up
        /// again by element.
        /// </summary>
        private Hashtable m_htNodes = new Hashtable();

		/// <summary>
		/// Create a new instance of the GroupsPane
		/// Control.
		/// </summary>
		public GroupsPane()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
            // Must follow InitializeComponent, because it writes into controls and the image list
            // created there.
            InitializeResources();

            this.DoubleBuffered = true;

            // The pane stays disabled until the Command setter assigns a non-null command.
            this.Enabled = false;

            m_tsToolBar.Enabled = false;

		}

        /// <summary>
        /// Needs Taceo to be reachable, either through Command or because the pane already sits in
        /// a Taceo form, since it edits that form's Edit menu.
        /// </summary>
        internal void InitializeCommands () {
            //Create extra items for the TaceoMenu
            m_miTaceoMenuBar_AddRightsGroup = new ToolStripMenuItem(m_miAddRightsGroup.Text, m_miAddRightsGroup.Image, new System.EventHandler(Command_Click), "m_miTaceoMenuBar_AddRightsGroup");
            // Command_Click reads this Tag and calls PerformClick on the toolbar button, so the
            // menu item runs the same "AddGroup" path in m_tsToolBar_ItemClicked.
            m_miTaceoMenuBar_AddRightsGroup.Tag = m_tiAddRightsGroup;
            
            //Add extra item in the TaceoMenu
            Taceo.TaceoMenuBar.Edit.DropDownItems.Insert(Taceo.TaceoMenuBar.Edit.DropDownItems.IndexOf(Taceo.TaceoMenuBar.GroupsPlaceholder) + 1, m_miTaceoMenuBar_AddRightsGroup);
            // Recomputes enabled states just before the Edit menu shows, so the extra item matches
            // the current selection and rights.
            Taceo.TaceoMenuBar.Edit.DropDownOpening += new EventHandler(Command_DropDownOpening);
        }
        /// <summary>
        /// Hides the pane's own label bar, toolbar and the pane itself for use inside a wizard,
        /// without detaching any command.
        /// </summary>
        internal void InitializeForWizard() {
            this.SuspendLayout();
            this.m_msMenuBar.Visible = false;   //Taceo bar
            this.m_tsToolBar.Visible = false;   //Toolstrip bar
            this.TabStop = false;
            this.BorderStyle = BorderStyle.None;
            this.Visible = false;
            this.ResumeLayout();
            this.PerformLayout();
        }

        /*! \internal
         *  \brief  Initializes Blather resources.
         */
        private void InitializeResources() {
            // The keys must match the ImageKey and SelectedImageKey set on m_tvView in
            // InitializeComponent.
            m_lstImages.Images.Add("RightsGroup", TELVILIO.Taceo.Properties.Resources.RightsGroup);
            m_lstImages.Images.Add("SelectedRightsGroup", TELVILIO.Taceo.Properties.Resources.SelectedRightsGroup);
            
            // Replaces the designer's fixed English texts with strings looked up through
            // Blather.String.
            m_miAddRightsGroup.Text      = Blather.String("Editor_GroupsPane_AddRightsGroup_MenuItem");
            m_miRemoveRightsGroup.Text   = Blather.String("Editor_GroupsPane_RemoveRightsGroup_MenuItem");
            m_miRenameRightsGroup.Text   = Blather.String("Editor_GroupsPane_RenameRightsGroup_MenuItem");
            
            m_tiAddRightsGroup.AccessibleName    = Blather.String("Editor_GroupsPane_AddRightsGroup_ToolItem_AccessibleName");
            m_tiAddRightsGroup.Text              = Blather.String("Editor_GroupsPane_AddRightsGroup_ToolItem");
            m_tiAddRightsGroup.ToolTipText       = Blather.String("Editor_GroupsPane_AddRightsGroup_ToolItem_ToolTipText");
            
            m_tiRemoveRightsGroup.AccessibleName = Blather.String("Editor_GroupsPane_RemoveRightsGroup_ToolItem_AccessibleName");
            m_tiRemoveRightsGroup.Text           = Blather.String("Editor_GroupsPane_RemoveRightsGroup_ToolItem");
            m_tiRemoveRightsGroup.ToolTipText    = Blather.String("Editor_GroupsPane_RemoveRightsGroup_ToolItem_ToolTipText");
            
            m_tvView.AccessibleName              = Blather.String("Editor_GroupsPane_TreeView_AccessibleName");
            m_tsToolBar.AccessibleName           = Blather.String("Editor_GroupsPane_ToolBar_AccessibleName");
            m_msMenuBar.LabelText                = Blather.String("Editor_GroupsPane_Label");
            this.AccessibleName                  = Blather.String("Editor_GroupsPane_AccessibleName");
        }


        
        /*!	\internal
         *	\brief  Update the view of the rights group tree.
         */
        private void RefreshView() {
            
            // Without a container there is nothing to show, so the tree is emptied and the command
            // states are left as they are.
            if (Command == null || Command.Container == null) {
                m_tvView.Nodes.Clear();

                return;
            }
        
            // Picks the node to reselect after the rebuild. If the tree has no selection, or its
            // selection differs from the command's non-null selected group, the command's group
            // wins. For example, tree selection null and command selection G gives the old node
            // mapped to G.
            TreeNode selectedNode = m_tvView.SelectedNode;

            if(selectedNode == null && Command.SelectedRightsGroup != null) { 
                if(m_htNodes[Command.SelectedRightsGroup] != null)
                    selectedNode = m_htNodes[Command.SelectedRightsGroup] as TreeNode;
            } else if (selectedNode != null && ((RMCRightsGroupNode) selectedNode.Tag) != Command.SelectedRightsGroup && Command.SelectedRightsGroup != null) { 
                if(m_htNodes[Command.SelectedRightsGroup] != null)
                    selectedNode = m_htNodes[Command.SelectedRightsGroup] as TreeNode;
            }

            // Clearing and refilling the tree changes its selection; the flag keeps those changes
            // from reaching the command.
            m_bEventOff = true;

            m_htNodes.Clear();
            
            m_tvView.SuspendLayout();
            m_tvView.Nodes.Clear();

            // Only the root rights group of the container's partitions is drawn; if it is not
            // visible to the user, the tree stays empty.
            RMCRightsGroupNode rootRightsGroup = Command.Container.pPartitions.pRights;

            if(Taceo.CanSeeElement (rootRightsGroup)) {
                // Add this node to the display
                TreeNode	nChild = new TreeNode();

                // The root node's text is set here, while its Tag and map entry are set by
                // TreeNodesFromRMCNodes.
                nChild.Text = Command.Container.pPartitions.pRights.pName;
                m_tvView.Nodes.Add(nChild);
            
                TreeNodesFromRMCNodes(nChild, rootRightsGroup);
            }

            // ShowPlusMinus is off in the designer, so every level is expanded to keep nested
            // groups reachable.
            m_tvView.ExpandAll();
            m_tvView.ResumeLayout(true);
            
            
            // Restore the selected node
            if (selectedNode != null) {
                // The saved node belongs to the discarded tree, so its Tag is used to find the
                // matching new node in the rebuilt map.
                RMCRightsGroupNode tag = selectedNode.Tag as RMCRightsGroupNode;

                // If the group is no longer present or visible, the lookup fails and the selection
                // is left as the rebuild left it.
                if(m_htNodes[tag] != null) { 
                    m_tvView.SelectedNode = m_htNodes[tag] as TreeNode;
                }
            } else if(m_tvView.Nodes.Count > 0) {
                // With nothing to restore, the first root node is selected; the flag is still set,
                // so the command is not told.
                m_tvView.SelectedNode = m_tvView.Nodes[0];
            }
            
            // Enabled states are computed only after the selection is final, since RefreshCommands
            // reads it.
            m_bEventOff=false;

            // Enable and disabled items
            RefreshCommands();
        }
        

        /*!	\internal
         *	\brief  Update the enabled status of this element.
         */
        private void RefreshCommands() {
            // With no owning application, no command, or a closed command, the toolbar and context
            // menu are disabled as a whole.
            if((Taceo == null) || Command == null || Command.IsClosed) { 
                m_tsToolBar.Enabled = false;
                m_cmMenu.Enabled    = false;
            
                return;
            }
        
            // Everything starts as false, so with no selected node the toolbar stays enabled but
            // its buttons are disabled.
            bool    bAdd    = false;
            bool    bRemove = false;
            bool    bRename = false;

            if(m_tvView.SelectedNode != null) {
                // Each right is checked on the selected node's element through Taceo rather than
                // on the command's selection.
                RMCElement tag = m_tvView.SelectedNode.Tag as RMCElement;
                
                bAdd = Taceo.CanAddElement (tag);
                bRemove  = Taceo.CanDeleteElement (tag);
                bRename = Taceo.CanRenameElement (tag);
            }

            m_tsToolBar.Enabled = true;
            m_cmMenu.Enabled  = true;
            
            // Enable the TaceoMenu item commands
            if (m_miTaceoMenuBar_AddRightsGroup != null)
                m_miTaceoMenuBar_AddRightsGroup.Enabled = bAdd;

            // Rename exists only in the context menu; the toolbar has no rename button.
            m_miAddRightsGroup.Enabled = bAdd;
            m_miRemoveRightsGroup.Enabled = bRemove;
            m_miRenameRightsGroup.Enabled = bRename;
            
            m_tiAddRightsGroup.Enabled    = bAdd;
            m_tiRemoveRightsGroup.Enabled = bRemove;
        }
    
        /*!	\internal
         *	\brief  Conduct the recursive task of typing our data structures to Windows data structures.
         */
        private void TreeNodesFromRMCNodes(TreeNode tNode, RMCElement rNode) {
            // Sets the node's Tag and map entry before recursing, so every node added to the tree
            // can be found by element.
            tNode.Tag = rNode;
            m_htNodes[rNode] = tNode;

            foreach(RMCElement child in rNode) {
                // Only visible rights-group children are added; a hidden group also hides its
                // entire subtree, because the recursion never reaches it.
                if (child is RMCRightsGroupNode && Taceo.CanSeeElement ((RMCRightsGroupNode) child)) {
                    TreeNode    nChild = new TreeNode();
                    
                    nChild.Text = child.pName;
                    tNode.Nodes.Add(nChild);                
                    
                    TreeNodesFromRMCNodes (nChild, child);
                }
            }
        }
        
        /*!	\internal
         *	\brief  Add a rights group to the editor.
         */
        private void TryAddRightsGroup(RMCRightsGroupNode cursor, string name) {
            // The permission check is on the parent group; a denial shows the rights message
            // instead of adding.
            if (Taceo.CanAddElement (cursor)) {
                // The interface is disabled only around the add and the selection that follows,
                // then enabled again.
                Taceo.DisableInterface();
        
                // The lookup below finds the new child only once m_htNodes has been rebuilt with
                // it; otherwise the `as` cast yields null and the tree selection is cleared.
                RMCRightsGroupNode child = Command.AddRightsGroup(cursor, name);

                // Select the new node in the tree view; its selected event selects the rights group,
                // since groups not yet in the container structure can't be selected directly.
                m_tvView.SelectedNode = m_htNodes[child] as TreeNode;

                Taceo.EnableInterface();
                
                return;
            }
        
            MessageManager.RightsDenial(this.Taceo, Blather.String("MessageRightsFail"));
        }
    
        /*!	\internal
         *	\brief  Remove a rights group from the editor.
         */
        private void TryDeleteRightsGroup (RMCRightsGroupNode node) {
            // Nothing can be deleted without a container.
            if(Command == null || Command.Container == null) return;
        
            // A true preference skips the confirmation dialog entirely.
            bool bConfirmed = TaceoPrefs.pSingle.RightsGroupDelete;

            if(bConfirmed == false) {
                DialogResult result = MessageManager.Confirm (this.Taceo, Blather.String ("AreYouSureDialogCaption"), Blather.String ("AreYouSureDialogMessage"));

                // Only an explicit No cancels; any other dialog result goes on to the permission
                // check.
                if(result.Equals(DialogResult.No)) return;
            }
            
            // Delete rights are checked against the container's author on the node itself before
            // removal is requested.
            if (Command.Container.pAuthor.IsPermitted (node, RightsFieldID.DELETE, true, false)) { 
                Command.RemoveRightsGroup (node);
            } else { 
                MessageManager.RightsDenial(this.Taceo, Blather.String("MessageRightsFail"));
            }
        }


        
        /* Handle commands from CryptoCommand ---------------------------------*/
        


        /*!	\internal
         *	\brief  Node selected from the RMDialog base.
         */
        private void Command_OnSelectedRightsGroupChanged(object sender, EventArgs e) {
            // A null command selection, or a group missing from the map, clears the tree
            // selection.
            TreeNode selectedNode  = null;
            RMCRightsGroupNode selected = Command.SelectedRightsGroup;

            if(selected != null) {
                selectedNode = (TreeNode) m_htNodes[selected];
            }
            
            // Without the flag, setting SelectedNode would fire AfterSelect and send the same
            // selection back to the command.
            m_bEventOff = true;

            m_tvView.SelectedNode = selectedNode;

            m_bEventOff = false;
            // The enabled commands follow the newly selected group.
            RefreshCommands();
        }
    
        /*!	\internal
         *	\brief  Time marker changed: Update the view and commands.
         */
        private void Command_OnTimeMarkerChanged (object sender, EventArgs e) {
            // A time-marker change can change which groups are visible, so the whole tree is
            // rebuilt.
            RefreshView();
        }

        
        /*!	\internal
         *	\brief  Rights group updated: Update the view and commands.
         */
        private void Command_OnRightsGroupUpdated(object sender, RightsGroupUpdatedEventArgs e) {
            // Any rights-group change rebuilds the tree and map, which also picks up added,
            // removed or renamed groups.
            RefreshView();
        }
        
        /*! \intern
         *  \brief  Command manager reset.
         */
        private void Command_OnContainerUpdated(object sender, EventArgs e) {
            // Expects the event arguments to be a ContainerChangeArgs.
            ContainerChangeArgs change = e as ContainerChangeArgs;

            // Closing the container disables the toolbar and empties the tree without a full
            // refresh.
            if(change.Change == ContainerChanges.CLOSE) {
                m_tsToolBar.Enabled = false;
                m_tvView.Nodes.Clear();
            } else {
                // NONE and SAVE return without rebuilding; any other change enables the toolbar
                // and refreshes.
                if(change.Change == ContainerChanges.NONE || change.Change == ContainerChanges.SAVE) return;
                else  {
                    m_tsToolBar.Enabled = true;
                    RefreshView();
                }
            }
        }
        
        /*!	\internal
         *	\brief  Tool bar on click event.
         */
        private void m_tsToolBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            // Items without a Tag are ignored; the Tag strings "AddGroup" and "RemoveGroup" come
            // from InitializeComponent.
            if(e.ClickedItem.Tag == null || Command == null)  return;

            // The Tag is upper-cased before matching, so "AddGroup" becomes "ADDGROUP".
            switch(((string) e.ClickedItem.Tag).ToUpper()) {
                case "ADDGROUP":
                    // The toolbar acts on the command's selected group, not directly on the tree
                    // node, unlike the context menu handlers.
                    if(Taceo.CanAddElement (Command.SelectedRightsGroup) == false) {
                        MessageManager.RightsDenial(Taceo, Blather.String("MessageRightsFail"));

                        break;
                    }
        
                    // The dialog opens pre-filled with the localized default name and is modal to
                    // the owning Taceo form.
                    NewNameDialog newName = new NewNameDialog ();
                
                    newName.Text = Blather.String("NewRightsGroupCaption");                
                    newName.NewName = Blather.String("DefaultNewRightsGroup");
                    
                    newName.ShowDialog(this.Taceo);
                            
                    if(newName.DialogResult.Equals(DialogResult.OK)) {
                        string trimmed = newName.NewName;
                
                        // If the parent already has a child with the entered name, the parent's
                        // own suggestion replaces it with a unique one.
                        if(Command.SelectedRightsGroup.FindRightsGroup (newName.NewName) != null)
                            trimmed = Command.SelectedRightsGroup.SuggestUniqueChildRightsGroup (trimmed);
                
                        TryAddRightsGroup(Command.SelectedRightsGroup, trimmed);
                    }
                
                    break;
                
                // Removal goes through TryDeleteRightsGroup, so the confirmation and delete-rights
                // check still apply.
                case "REMOVEGROUP":
                    TryDeleteRightsGroup(Command.SelectedRightsGroup);
                    
                    break;
            }
        }
        
        /*!	\internal
         *	\brief  Rename named rights group.
         */
        private void m_miRenameRightsGroup_Click(object sender, System.EventArgs e) {
            // Starts an inline edit; BeforeLabelEdit can still refuse it.
            if(m_tvView.SelectedNode != null) m_tvView.SelectedNode.BeginEdit ();
        }
        
        /*!	\internal
         *	\brief  Remove named rights group.
         */
        private void m_miRemoveRightsGroup_Click(object sender, System.EventArgs e) {
            if(m_tvView.SelectedNode == null) return;
            
            // A Tag that is not a RMCRightsGroupNode becomes null through `as` and is passed on as
            // null.
            TryDeleteRightsGroup(m_tvView.SelectedNode.Tag as RMCRightsGroupNode);
        }
        
        /*!	\internal
         *	\brief  Add rights group to named node.
         */
        private void m_miAddRightsGroup_Click(object sender, System.EventArgs e) {
            // Adds under the root group when nothing is selected, otherwise under the selected
            // node's group.
            RMCRightsGroupNode tag = Command.RootRightsGroup;

            if(m_tvView.SelectedNode != null)
                tag = m_tvView.SelectedNode.Tag as RMCRightsGroupNode;
            
            // The parent is checked here, and again in TryAddRightsGroup, before the dialog is
            // shown.
            if(Taceo.CanAddElement (tag) == false) {
                MessageManager.RightsDenial(this.Taceo, Blather.String("MessageRightsFail"));

                return;
            }
            
            NewNameDialog newName = new NewNameDialog ();
                
            newName.Text = Blather.String("NewRightsGroupCaption");                 
            newName.NewName = Blather.String("DefaultNewRightsGroup");
            
            newName.ShowDialog(this.Taceo);
                
            if(newName.DialogResult.Equals(DialogResult.OK)) { 
                string trimmed = newName.NewName;
                    
                // Same collision rule as the toolbar path: an existing child name is replaced by
                // SuggestUniqueChildRightsGroup.
                if(tag.FindRightsGroup(newName.NewName) != null)
                    trimmed = tag.SuggestUniqueChildRightsGroup (trimmed);
                
                TryAddRightsGroup(tag, trimmed);
            } 
        }
        
        /*!	\internal
         *	\brief  Open the context menu.
         */
        private void m_cmMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) { 
            // Runs before the context menu shows, so its items reflect the node just selected by
            // right-click.
            RefreshCommands();
        }
        
        /*!	\internal
         *	\brief  Gaurd against renaming invalid items.
         */
        private void m_tvView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) {
            // Edits are cancelled for nodes with no element Tag or without rename rights, before
            // the user can type.
            if (e.Node==null)  {
                e.CancelEdit = true;
                return;
            }
            
            RMCElement element = e.Node.Tag as RMCElement;
            
            if (element == null || Taceo.CanRenameElement (element) == false) { 
                e.CancelEdit = true;
                return;
            }
        }
        
        /*!	\internal
         *	\brief  Select right-clicked nodes
         */
        private void m_tvView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            // Right-click first selects the node, so the context menu and the command act on the
            // node under the pointer.
            if(e.Button.Equals(MouseButtons.Right)) {
                m_tvView.SelectedNode = e.Node;            
            }
        }
        
        /*!	\internal
         *	\brief  Node selected
         */
        private void m_tvView_AfterSelect(object sender, TreeViewEventArgs e) {
            // Skips selections made by code (flag set) and deselections.
            if(m_bEventOff == true || m_tvView.SelectedNode == null) return;
            
            m_bEventOff = true;

            // Only rights-group Tags are forwarded to the command.
            RMCRightsGroupNode rightsGroup = m_tvView.SelectedNode.Tag as RMCRightsGroupNode;

            if(rightsGroup == null)
                return;

            // The flag stays set during the call, so any selection event the command raises in
            // return is not fed back.
            Command.SelectRightsGroup (rightsGroup);

            m_objOldNode = rightsGroup;
            m_bEventOff = false;
            }
        
        /*!	\internal
         *	\brief  Rename the edited rights group.
         */
        private void m_tvView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            // A null Label means the edit was cancelled; an unchanged text needs no rename.
            if (e.Node == null || e.Label == null || e.Node.Text == e.Label) {
                e.CancelEdit = true;
                return;
            }
            
            // Rights are checked again here, because they may have changed since BeforeLabelEdit.
            RMCElement element = e.Node.Tag as RMCElement;

            if(element == null || Taceo.CanRenameElement (element) == false) {
                e.CancelEdit = true;
                
                return;
            }
                        
            // Don't trigger a second SelectRightsGroup
            Command.RightsGroupUpdated -= new RightsGroupUpdatedEventHandler(Command_OnRightsGroupUpdated);
            // The edit is not cancelled on this path, so the tree keeps the typed label without a
            // rebuild.
            Command.RenameRightsGroup  (element as RMCRightsGroupNode, e.Label);
            Command.RightsGroupUpdated += new RightsGroupUpdatedEventHandler(Command_OnRightsGroupUpdated);
        }
        
        /*!	\internal
         *	\brief  Allow user to name a group by F2
         */
        private void m_tvView_KeyUp(object sender, KeyEventArgs e) {
            // KeyData must equal F2 alone; F2 with any modifier key does not start an edit.
            if(e.KeyData == Keys.F2 && m_tvView.SelectedNode != null)
                m_tvView.SelectedNode.BeginEdit();                                                                         
        }


        
        /*! \internal
         *  \brief  Drop down of the Edit Taceo menu
         */
        private void Command_DropDownOpening(object sender, EventArgs e) { 
            // Keeps the Edit-menu item in step with the current selection and rights whenever that
            // menu opens.
            RefreshCommands();
        }
 
        /*! \internal
         *  \brief Command click
         */
        private void Command_Click(object sender, EventArgs e) { 
            // The sender's Tag is either a toolbar button or a menu item; the click is forwarded
            // to it with PerformClick so one handler serves both.
            if(((ToolStripMenuItem) sender).Tag is ToolStripButton) { 
                ToolStripButton button = ((ToolStripMenuItem) sender).Tag as ToolStripButton;
                button.PerformClick ();
            } else {
                ToolStripMenuItem item = ((ToolStripMenuItem) sender).Tag as ToolStripMenuItem; 
                item.PerformClick();
            }
        }



        /* Publish controls permitting Taceo interface customization.  -------*/



        /*! \internal
         *  \brief  Provide access to the embedded menubar.
         */
        internal TELVILIO.Taceo.Controls.PaneLabel MenuBar { get { return m_msMenuBar; } }
        
        /*! \internal
         *  \brief  Provide access to the context menu.
         */
        internal ContextMenuStrip Menu { get { return m_cmMenu; } }

        /*! \internal
         *	\brief  Provide access to the embedded toolbar.
         */
        internal ToolStrip ToolBar   { get { return m_tsToolBar; } }

        /*! \internal
         *	\brief  Provide access to the embedded tree view.
         */
        internal TreeView View { get { return m_tvView; } }



        /* Toolbar/Menu access ------------------------------------------------*/

		/*! \internal
		 *	\brief  Provide access to the Add Rights Group Menu option.
		 */
		internal ToolStripMenuItem AddRightsGroup { get { return m_miAddRightsGroup; } }

        /*! \internal
         *    \brief  Provide access to the Remove Rights Group Menu option.
         */
        internal ToolStripMenuItem RemoveRightsGroup { get { return m_miRemoveRightsGroup; } }

        /*! \internal
         *	\brief  Provide access to the Rename Rights Group Menu option.
         */
        internal ToolStripMenuItem RenameRightsGroup { get { return m_miRenameRightsGroup; } }
        

        /*! \internal
         *	\brief  Provide access to the Add Rights Group toolbar button.
         */
        internal ToolStripButton btnAddRightsGroup { get { return m_tiAddRightsGroup; } }

        /*! \internal
         *  \brief  Provide access to the Remove Rights Group toolbar button.
         */
        internal ToolStripButton btnRemoveRightsGroup { get { return m_tiRemoveRightsGroup; } }

        #region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsPane));
            this.m_tvView = new System.Windows.Forms.TreeView();
            this.m_cmMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_miAddRightsGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miRemoveRightsGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_miRenameRightsGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
            this.m_tsToolBar = new System.Windows.Forms.ToolStrip();
            this.m_tiAddRightsGroup = new System.Windows.Forms.ToolStripButton();
            this.m_tiRemoveRightsGroup = new System.Windows.Forms.ToolStripButton();
            this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
            this.m_cmMenu.SuspendLayout();
            this.m_tsToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tvView
            // 
            this.m_tvView.AccessibleName = "GroupsTreeView";
            this.m_tvView.ContextMenuStrip = this.m_cmMenu;
            this.m_tvView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvView.HideSelection = false;
            this.m_tvView.ImageKey = "RightsGroup";
            this.m_tvView.ImageList = this.m_lstImages;
            this.m_tvView.LabelEdit = true;
            this.m_tvView.Location = new System.Drawing.Point(0, 45);
            this.m_tvView.Margin = new System.Windows.Forms.Padding(2);
            this.m_tvView.Name = "m_tvView";
            this.m_tvView.SelectedImageKey = "SelectedRightsGroup";
            this.m_tvView.ShowPlusMinus = false;
            this.m_tvView.ShowRootLines = false;
            this.m_tvView.Size = new System.Drawing.Size(225, 199);
            this.m_tvView.Sorted = true;
            this.m_tvView.TabIndex = 2;
            this.m_tvView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_tvView_AfterLabelEdit);
            this.m_tvView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvView_AfterSelect);
            this.m_tvView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_tvView_NodeMouseClick);
            this.m_tvView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_tvView_BeforeLabelEdit);
            this.m_tvView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_tvView_KeyUp);
            // 
            // m_cmMenu
            // 
            this.m_cmMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_miAddRightsGroup,
            this.m_miRemoveRightsGroup,
            this.m_miSeparator,
            this.m_miRenameRightsGroup});
            this.m_cmMenu.Name = "m_cmMenu";
            this.m_cmMenu.Size = new System.Drawing.Size(182, 76);
            this.m_cmMenu.Opening += new System.ComponentModel.CancelEventHandler(this.m_cmMenu_Opening);
            // 
            // m_miAddRightsGroup
            // 
            this.m_miAddRightsGroup.Image = global::TELVILIO.Taceo.Properties.Resources.AddRightsGroup;
            this.m_miAddRightsGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.m_miAddRightsGroup.Name = "m_miAddRightsGroup";
            this.m_miAddRightsGroup.Size = new System.Drawing.Size(181, 22);
            this.m_miAddRightsGroup.Text = "Add User Group";
            this.m_miAddRightsGroup.Click += new System.EventHandler(this.m_miAddRightsGroup_Click);
            // 
            // m_miRemoveRightsGroup
            // 
            this.m_miRemoveRightsGroup.Image = global::TELVILIO.Taceo.Properties.Resources.RemoveRightsGroup;
            this.m_miRemoveRightsGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.m_miRemoveRightsGroup.Name = "m_miRemoveRightsGroup";
            this.m_miRemoveRightsGroup.Size = new System.Drawing.Size(181, 22);
            this.m_miRemoveRightsGroup.Text = "Remove User Group";
            this.m_miRemoveRightsGroup.Click += new System.EventHandler(this.m_miRemoveRightsGroup_Click);
            // 
            // m_miSeparator
            // 
            this.m_miSeparator.Name = "m_miSeparator";
            this.m_miSeparator.Size = new System.Drawing.Size(178, 6);
            // 
            // m_miRenameRightsGroup
            // 
            this.m_miRenameRightsGroup.Image = global::TELVILIO.Taceo.Properties.Resources.Rename;
            this.m_miRenameRightsGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.m_miRenameRightsGroup.Name = "m_miRenameRightsGroup";
            this.m_miRenameRightsGroup.Size = new System.Drawing.Size(181, 22);
            this.m_miRenameRightsGroup.Text = "Rename";
            this.m_miRenameRightsGroup.Click += new System.EventHandler(this.m_miRenameRightsGroup_Click);
            // 
            // m_lstImages
            // 
            this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
            this.m_lstImages.TransparentColor = System.Drawing.Color.White;
            // 
            // m_tsToolBar
            // 
            this.m_tsToolBar.AccessibleName = "GroupsToolBar";
            this.m_tsToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tiAddRightsGroup,
            this.m_tiRemoveRightsGroup});
            this.m_tsToolBar.Location = new System.Drawing.Point(0, 20);
            this.m_tsToolBar.Name = "m_tsToolBar";
            this.m_tsToolBar.Size = new System.Drawing.Size(225, 25);
            this.m_tsToolBar.TabIndex = 1;
            this.m_tsToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_tsToolBar_ItemClicked);
            // 
            // m_tiAddRightsGroup
            // 
            this.m_tiAddRightsGroup.AccessibleName = "AddGroup";
            this.m_tiAddRightsGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tiAddRightsGroup.Image = global::TELVILIO.Taceo.Properties.Resources.AddRightsGroup;
            this.m_tiAddRightsGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.m_tiAddRightsGroup.Name = "m_tiAddRightsGroup";
            this.m_tiAddRightsGroup.Size = new System.Drawing.Size(23, 22);
            this.m_tiAddRightsGroup.Tag = "AddGroup";
            this.m_tiAddRightsGroup.Text = "Add Rights Group";
            // 
            // m_tiRemoveRightsGroup
            // 
            this.m_tiRemoveRightsGroup.AccessibleName = "RemoveGroup";
            this.m_tiRemoveRightsGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tiRemoveRightsGroup.Image = global::TELVILIO.Taceo.Properties.Resources.RemoveRightsGroup;
            this.m_tiRemoveRightsGroup.ImageTransparentColor = System.Drawing.Color.White;
            this.m_tiRemoveRightsGroup.Name = "m_tiRemoveRightsGroup";
            this.m_tiRemoveRightsGroup.Size = new System.Drawing.Size(23, 22);
            this.m_tiRemoveRightsGroup.Tag = "RemoveGroup";
            this.m_tiRemoveRightsGroup.Text = "Remove Rights Group";
            // 
            // m_msMenuBar
            // 
            this.m_msMenuBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.BackgroundImage")));
            this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_msMenuBar.Icon = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.Icon")));
            this.m_msMenuBar.LabelText = "Groups";
            this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
            this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_msMenuBar.Name = "m_msMenuBar";
            this.m_msMenuBar.Size = new System.Drawing.Size(225, 20);
            this.m_msMenuBar.TabIndex = 0;
            this.m_msMenuBar.TabStop = false;
            // 
            // GroupsPane
            // 
            this.AccessibleName = "GroupsPane";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.m_tvView);
            this.Controls.Add(this.m_tsToolBar);
            this.Controls.Add(this.m_msMenuBar);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "GroupsPane";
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
