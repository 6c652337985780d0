/*
 * Shows the recipients of an editor command's rights group as a checkable, single-column list in
 * which a checked row is a BCC recipient, and lets the user add, rename, delete, copy, paste and
 * toggle recipients when the container's author is permitted to. Assigning ECommand subscribes to
 * update events and rebuilds the list through Command_OnContainerUpdated, which ends the list with
 * a greyed placeholder row whenever the command is not read-only. Typing happens in a floating
 * text box placed over the row being edited, and its LostFocus handler commits the text by adding,
 * updating or removing a recipient node and then marking the container dirty. Toolbar buttons,
 * context menu items and keys all lead into the same handlers, and InitializeCommands recomputes
 * which of them are enabled from the current selection and the permission checks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVILIO.Taceo.Controls;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Editor.Components
{
	/// <summary>
	/// The DocMembersPane or as it is commonly called, "The Members Pane" is a user control that
	/// contains the list of recipients for this document.  It is the UI that the user interacts
	/// with to manipulate the recipients of the document's rights group.
	/// </summary>
	public class MembersPane : UserControl
	{
        #region Class Data Members
        /// <summary>
        /// Owns the components created with it in InitializeComponent (the context menu and the
        /// image list), so Dispose releases them through this one container.
        /// </summary>
        private System.ComponentModel.IContainer components;
				/// <summary>
				/// Child controls created and wired by InitializeComponent; InitializeResources
				/// later replaces much of their designer text with the strings Blather.String
				/// returns.
				/// </summary>
				ListView m_lvView;
				ImageList m_lstImages;
				ColumnHeader m_chViewHeader;
				TextBox m_txtEdit;
				ToolStrip m_tsToolBar;
				PaneLabel m_msMenuBar;
				ContextMenuStrip m_cmMenu;
				/// <summary>
				/// Buttons of the normal toolbar; m_tsToolBar_ItemClicked acts on each button's Tag
				/// string, not on which field it is, so a new button needs a Tag that the switch
				/// there knows.
				/// </summary>
				ToolStripButton m_tiNewMember;
				ToolStripButton m_tiNewBCCMember;
				ToolStripButton m_tiDeleteMember;
				ToolStripButton m_tiNewMemberFromAddressBook;
				ToolStripMenuItem m_miNewMember;
				/// <summary>
				/// Labelled as the BCC menu item, and exposed as NewBCCMember; its click toggles
				/// BCC on the selected recipients or, with no real recipient selected, starts a new
				/// BCC entry in the placeholder row.
				/// </summary>
				ToolStripMenuItem m_miUpdateMember;
				ToolStripMenuItem m_miNewMemberFromAddressBook;
				ToolStripSeparator m_miSeparator;
				ToolStripMenuItem m_miCopy;
				ToolStripMenuItem m_miPaste;
				ToolStripMenuItem m_miDelete;
				ToolStripMenuItem m_miRename;
				ToolStrip m_tsWizardToolBar;
				/// <summary>
				/// Buttons of the wizard toolbar, shown only after InitializeForWizard; they carry
				/// the same Tag strings as the normal toolbar, plus "RenameMember", so one
				/// dispatcher serves both.
				/// </summary>
				ToolStripButton m_tiWizardNewMember;
				ToolStripButton m_tiWizardNewBCCMember;
				ToolStripButton m_tiWizardDeleteMember;
				ToolStripButton m_tiWizardRenameMember;
				ToolStripButton m_tiWizardNewMemberFromAddressBook;
				ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Row that the overlay text box is editing. EditListView positions the box over it and
        /// m_txtEdit_LostFocus commits into it, so it must be set before either runs; the Escape
        /// key also reads it.
        /// </summary>
        private ListViewItem m_lviEditItem;
        /// <summary>
        /// Raised around each programmatic change to a row's Checked state so m_lvView_ItemCheck
        /// lets the change through instead of forcing the box back to the node's BCC flag.
        /// </summary>
        private bool m_bIgnoreCheck = false;
        /// <summary>
        /// Becomes true once InitializeForWizard has run and is never cleared here;
        /// InitializeCommands uses it to choose which of the two toolbars is enabled and updated.
        /// </summary>
        private bool m_bInWizard = false;
        /// <summary>
        /// Backing field for ECommand; null until a command is assigned, and every permission check
        /// treats null as "no rights".
        /// </summary>
        private TELVILIO.Taceo.Core.EditorCommand m_objECommand;
        /// <summary>
        /// True while the overlay is entering a new recipient into the placeholder row. With it
        /// set, Enter commits the entry and opens another blank entry; otherwise Enter only returns
        /// focus to the list.
        /// </summary>
        private bool m_bAddingNewMember = false;
        #endregion


        #region Dispose Method
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
				protected override void Dispose(bool disposing)
        {
          if (disposing && (components != null)) {
            components.Dispose();
          }
          base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
				private void InitializeComponent ()
				{
					this.components = new System.ComponentModel.Container();
					System.ComponentModel.ComponentResourceManager resources =
						new System.ComponentModel.ComponentResourceManager(typeof(MembersPane));
					this.m_lvView = new System.Windows.Forms.ListView();
					this.m_chViewHeader = new System.Windows.Forms.ColumnHeader();
					this.m_cmMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
					this.m_miNewMember = new System.Windows.Forms.ToolStripMenuItem();
					this.m_miUpdateMember = new System.Windows.Forms.ToolStripMenuItem();
					this.m_miNewMemberFromAddressBook = new System.Windows.Forms.ToolStripMenuItem();
					this.m_miSeparator = new System.Windows.Forms.ToolStripSeparator();
					this.m_miCopy = new System.Windows.Forms.ToolStripMenuItem();
					this.m_miPaste = new System.Windows.Forms.ToolStripMenuItem();
					this.m_miDelete = new System.Windows.Forms.ToolStripMenuItem();
					this.m_miRename = new System.Windows.Forms.ToolStripMenuItem();
					this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
					this.m_txtEdit = new System.Windows.Forms.TextBox();
					this.m_tsToolBar = new System.Windows.Forms.ToolStrip();
					this.m_tiNewMember = new System.Windows.Forms.ToolStripButton();
					this.m_tiNewBCCMember = new System.Windows.Forms.ToolStripButton();
					this.m_tiDeleteMember = new System.Windows.Forms.ToolStripButton();
					this.m_tiNewMemberFromAddressBook = new System.Windows.Forms.ToolStripButton();
					this.m_tsWizardToolBar = new System.Windows.Forms.ToolStrip();
					this.m_tiWizardNewMember = new System.Windows.Forms.ToolStripButton();
					this.m_tiWizardNewBCCMember = new System.Windows.Forms.ToolStripButton();
					this.m_tiWizardDeleteMember = new System.Windows.Forms.ToolStripButton();
					this.m_tiWizardNewMemberFromAddressBook = new System.Windows.Forms.ToolStripButton();
					this.m_tiWizardRenameMember = new System.Windows.Forms.ToolStripButton();
					this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
					this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
					this.m_cmMenu.SuspendLayout();
					this.m_tsToolBar.SuspendLayout();
					this.m_tsWizardToolBar.SuspendLayout();
					this.SuspendLayout();
					//
					// m_lvView
					//
					this.m_lvView.AccessibleName = "MembersTreeView";
					this.m_lvView.BorderStyle = System.Windows.Forms.BorderStyle.None;
					// Check boxes mark BCC recipients. Because StateImageList is set, the state
					// images draw the boxes: index 0 ("Recipient") for unchecked rows and index 1
					// ("BCCRecipient") for checked ones, both added in InitializeResources.
					this.m_lvView.CheckBoxes = true;
					this.m_lvView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
					    this.m_chViewHeader});
					// This menu is detached from the list while the overlay edits a row and
					// whenever the command is read-only; m_txtEdit_LostFocus and
					// Command_OnReadOnlyChanged put it back.
					this.m_lvView.ContextMenuStrip = this.m_cmMenu;
					this.m_lvView.Dock = System.Windows.Forms.DockStyle.Fill;
					// With the header hidden, the single column acts as the whole list;
					// m_lvView_SizeChanged keeps its width matched to the client area.
					this.m_lvView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
					this.m_lvView.HideSelection = false;
					this.m_lvView.LabelWrap = false;
					this.m_lvView.Location = new System.Drawing.Point(0, 70);
					this.m_lvView.Margin = new System.Windows.Forms.Padding(2);
					this.m_lvView.Name = "m_lvView";
					this.m_lvView.Size = new System.Drawing.Size(225, 174);
					this.m_lvView.StateImageList = this.m_lstImages;
					this.m_lvView.TabIndex = 3;
					this.m_lvView.UseCompatibleStateImageBehavior = false;
					this.m_lvView.View = System.Windows.Forms.View.Details;
					this.m_lvView.DoubleClick += new System.EventHandler(this.m_lvView_DoubleClick);
					this.m_lvView.Enter += new System.EventHandler(this.m_lvView_Enter);
					this.m_lvView.SizeChanged += new System.EventHandler(this.m_lvView_SizeChanged);
					this.m_lvView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_lvView_ItemCheck);
					this.m_lvView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.m_lvView_AfterLabelEdit);
					this.m_lvView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_lvView_KeyUp);
					this.m_lvView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.m_lvView_BeforeLabelEdit);
					this.m_lvView.Leave += new System.EventHandler(this.m_lvView_Leave);
					this.m_lvView.Click += new System.EventHandler(this.m_lvView_Click);
					//
					// m_cmMenu
					//
					this.m_cmMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					    this.m_miNewMember,
					    this.m_miUpdateMember,
					    this.m_miNewMemberFromAddressBook,
					    this.m_miSeparator,
					    this.m_miCopy,
					    this.m_miPaste,
					    this.toolStripSeparator1,
					    this.m_miDelete,
					    this.m_miRename});
					this.m_cmMenu.Name = "m_cmMenu";
					this.m_cmMenu.Size = new System.Drawing.Size(270, 192);
					this.m_cmMenu.Opening += new System.ComponentModel.CancelEventHandler(this.m_cmMenu_Opening);
					//
					// m_miNewMember
					//
					this.m_miNewMember.Name = "m_miNewMember";
					this.m_miNewMember.Size = new System.Drawing.Size(269, 22);
					this.m_miNewMember.Text = "New Member";
					this.m_miNewMember.Click += new System.EventHandler(this.m_miNewMember_Click);
					//
					// m_miUpdateMember
					//
					this.m_miUpdateMember.Name = "m_miUpdateMember";
					this.m_miUpdateMember.Size = new System.Drawing.Size(269, 22);
					this.m_miUpdateMember.Text = "BCC Member";
					this.m_miUpdateMember.Click += new System.EventHandler(this.m_miUpdateMember_Click);
					//
					// m_miNewMemberFromAddressBook
					//
					this.m_miNewMemberFromAddressBook.Name = "m_miNewMemberFromAddressBook";
					this.m_miNewMemberFromAddressBook.Size = new System.Drawing.Size(269, 22);
					this.m_miNewMemberFromAddressBook.Text = "Add New Members From Address Book";
					this.m_miNewMemberFromAddressBook.Click += new System.EventHandler(this.m_miNewMemberFromAddressBook_Click);
					//
					// m_miSeparator
					//
					this.m_miSeparator.Name = "m_miSeparator";
					this.m_miSeparator.Size = new System.Drawing.Size(266, 6);
					//
					// m_miCopy
					//
					this.m_miCopy.Name = "m_miCopy";
					this.m_miCopy.Size = new System.Drawing.Size(269, 22);
					this.m_miCopy.Text = "Copy Member(s)";
					this.m_miCopy.Click += new System.EventHandler(this.m_miCopy_Click);
					//
					// m_miPaste
					//
					this.m_miPaste.Name = "m_miPaste";
					this.m_miPaste.Size = new System.Drawing.Size(269, 22);
					this.m_miPaste.Text = "Paste Member(s)";
					this.m_miPaste.Click += new System.EventHandler(this.m_miPaste_Click);
					//
					// m_miDelete
					//
					this.m_miDelete.Name = "m_miDelete";
					this.m_miDelete.Size = new System.Drawing.Size(269, 22);
					this.m_miDelete.Text = "Delete";
					this.m_miDelete.Click += new System.EventHandler(this.m_miDelete_Click);
					//
					// m_miRename
					//
					this.m_miRename.Name = "m_miRename";
					this.m_miRename.Size = new System.Drawing.Size(269, 22);
					this.m_miRename.Text = "Rename";
					this.m_miRename.Click += new System.EventHandler(this.m_miRename_Click);
					//
					// m_lstImages
					//
					this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
					this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
					this.m_lstImages.TransparentColor = System.Drawing.Color.White;
					//
					// m_txtEdit
					//
					this.m_txtEdit.Location = new System.Drawing.Point(0, 0);
					this.m_txtEdit.Margin = new System.Windows.Forms.Padding(2);
					// Caps a typed or completed recipient entry at 64 characters.
					this.m_txtEdit.MaxLength = 64;
					this.m_txtEdit.Name = "m_txtEdit";
					this.m_txtEdit.Size = new System.Drawing.Size(76, 20);
					this.m_txtEdit.TabIndex = 4;
					this.m_txtEdit.TabStop = false;
					// Stays hidden until EditListView moves it over a row and shows it; it is not
					// docked, so its position is always set by hand.
					this.m_txtEdit.Visible = false;
					// LostFocus is where an edit is committed, so anything that moves focus away
					// from the box, including hiding it, ends the edit.
					this.m_txtEdit.LostFocus += new System.EventHandler(this.m_txtEdit_LostFocus);
					this.m_txtEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_txtEdit_KeyPress);
					this.m_txtEdit.TextChanged += new System.EventHandler(this.m_txtEdit_TextChanged);
					//
					// m_tsToolBar
					//
					this.m_tsToolBar.AccessibleName = "MembersToolBar";
					this.m_tsToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
					this.m_tsToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					    this.m_tiNewMember,
					    this.m_tiNewBCCMember,
					    this.m_tiDeleteMember,
					    this.m_tiNewMemberFromAddressBook});
					this.m_tsToolBar.Location = new System.Drawing.Point(0, 20);
					this.m_tsToolBar.Name = "m_tsToolBar";
					this.m_tsToolBar.Size = new System.Drawing.Size(225, 25);
					this.m_tsToolBar.TabIndex = 1;
					// Both toolbars share this handler, which dispatches on each clicked item's
					// Tag.
					this.m_tsToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_tsToolBar_ItemClicked);
					//
					// m_tiNewMember
					//
					this.m_tiNewMember.AccessibleName = "NewMember";
					this.m_tiNewMember.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
					this.m_tiNewMember.Image = global::TELVILIO.Taceo.Properties.Resources.AddRecipient;
					this.m_tiNewMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiNewMember.Name = "m_tiNewMember";
					this.m_tiNewMember.Size = new System.Drawing.Size(23, 22);
					this.m_tiNewMember.Tag = "NewMember";
					this.m_tiNewMember.Text = "New Member";
					//
					// m_tiNewBCCMember
					//
					this.m_tiNewBCCMember.AccessibleName = "NewBCCMember";
					this.m_tiNewBCCMember.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
					this.m_tiNewBCCMember.Image = global::TELVILIO.Taceo.Properties.Resources.AddBCCRecipient;
					this.m_tiNewBCCMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiNewBCCMember.Name = "m_tiNewBCCMember";
					this.m_tiNewBCCMember.Size = new System.Drawing.Size(23, 22);
					this.m_tiNewBCCMember.Tag = "NewBCCMember";
					this.m_tiNewBCCMember.Text = "BCC Member";
					//
					// m_tiDeleteMember
					//
					this.m_tiDeleteMember.AccessibleName = "DeleteMember";
					this.m_tiDeleteMember.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
					this.m_tiDeleteMember.Image = global::TELVILIO.Taceo.Properties.Resources.RemoveRecipient;
					this.m_tiDeleteMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiDeleteMember.Name = "m_tiDeleteMember";
					this.m_tiDeleteMember.Size = new System.Drawing.Size(23, 22);
					this.m_tiDeleteMember.Tag = "DeleteMember";
					this.m_tiDeleteMember.Text = "Delete Member";
					//
					// m_tiNewMemberFromAddressBook
					//
					this.m_tiNewMemberFromAddressBook.AccessibleName = "NewMemberFromAddressBook";
					this.m_tiNewMemberFromAddressBook.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
					this.m_tiNewMemberFromAddressBook.Image = global::TELVILIO.Taceo.Properties.Resources.RecipientFromAddressBook;
					this.m_tiNewMemberFromAddressBook.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiNewMemberFromAddressBook.Name = "m_tiNewMemberFromAddressBook";
					this.m_tiNewMemberFromAddressBook.Size = new System.Drawing.Size(23, 22);
					this.m_tiNewMemberFromAddressBook.Tag = "Contacts";
					this.m_tiNewMemberFromAddressBook.Text = "Add New Members From Address Book";
					//
					// m_tsWizardToolBar
					//
					this.m_tsWizardToolBar.AccessibleName = "MembersToolBar";
					this.m_tsWizardToolBar.BackColor = System.Drawing.Color.White;
					this.m_tsWizardToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
					this.m_tsWizardToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
					    this.m_tiWizardNewMember,
					    this.m_tiWizardNewBCCMember,
					    this.m_tiWizardDeleteMember,
					    this.m_tiWizardNewMemberFromAddressBook,
					    this.m_tiWizardRenameMember});
					this.m_tsWizardToolBar.Location = new System.Drawing.Point(0, 45);
					this.m_tsWizardToolBar.Name = "m_tsWizardToolBar";
					this.m_tsWizardToolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
					this.m_tsWizardToolBar.Size = new System.Drawing.Size(225, 25);
					this.m_tsWizardToolBar.TabIndex = 2;
					this.m_tsWizardToolBar.Text = "m_tsWizardToolBar";
					this.m_tsWizardToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_tsToolBar_ItemClicked);
					//
					// m_tiWizardNewMember
					//
					this.m_tiWizardNewMember.AccessibleName = "NewMember";
					this.m_tiWizardNewMember.Image = global::TELVILIO.Taceo.Properties.Resources.AddRecipient;
					this.m_tiWizardNewMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiWizardNewMember.Name = "m_tiWizardNewMember";
					this.m_tiWizardNewMember.Size = new System.Drawing.Size(46, 22);
					this.m_tiWizardNewMember.Tag = "NewMember";
					this.m_tiWizardNewMember.Text = "&Add";
					this.m_tiWizardNewMember.ToolTipText = "Add Recipient";
					//
					// m_tiWizardNewBCCMember
					//
					this.m_tiWizardNewBCCMember.AccessibleName = "NewBCCMember";
					this.m_tiWizardNewBCCMember.Image = global::TELVILIO.Taceo.Properties.Resources.AddBCCRecipient;
					this.m_tiWizardNewBCCMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiWizardNewBCCMember.Name = "m_tiWizardNewBCCMember";
					this.m_tiWizardNewBCCMember.Size = new System.Drawing.Size(69, 22);
					this.m_tiWizardNewBCCMember.Tag = "NewBCCMember";
					this.m_tiWizardNewBCCMember.Text = "A&dd BCC";
					this.m_tiWizardNewBCCMember.ToolTipText = "Add BCC Recipient";
					//
					// m_tiWizardDeleteMember
					//
					this.m_tiWizardDeleteMember.AccessibleName = "DeleteMember";
					this.m_tiWizardDeleteMember.Image = global::TELVILIO.Taceo.Properties.Resources.RemoveRecipient;
					this.m_tiWizardDeleteMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiWizardDeleteMember.Name = "m_tiWizardDeleteMember";
					this.m_tiWizardDeleteMember.Size = new System.Drawing.Size(66, 22);
					this.m_tiWizardDeleteMember.Tag = "DeleteMember";
					this.m_tiWizardDeleteMember.Text = "&Remove";
					this.m_tiWizardDeleteMember.ToolTipText = "Remove Recipient";
					//
					// m_tiWizardNewMemberFromAddressBook
					//
					this.m_tiWizardNewMemberFromAddressBook.AccessibleName = "NewMemberFromAddressBook";
					this.m_tiWizardNewMemberFromAddressBook.Image = global::TELVILIO.Taceo.Properties.Resources.RecipientFromAddressBook;
					this.m_tiWizardNewMemberFromAddressBook.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiWizardNewMemberFromAddressBook.Name = "m_tiWizardNewMemberFromAddressBook";
					this.m_tiWizardNewMemberFromAddressBook.Size = new System.Drawing.Size(82, 20);
					this.m_tiWizardNewMemberFromAddressBook.Tag = "Contacts";
					this.m_tiWizardNewMemberFromAddressBook.Text = "C&ontacts...";
					this.m_tiWizardNewMemberFromAddressBook.ToolTipText = "Add New Members From Address Book";
					//
					// m_tiWizardRenameMember
					//
					this.m_tiWizardRenameMember.AccessibleName = "RenameMember";
					this.m_tiWizardRenameMember.Image = global::TELVILIO.Taceo.Properties.Resources.Rename;
					this.m_tiWizardRenameMember.ImageTransparentColor = System.Drawing.Color.White;
					this.m_tiWizardRenameMember.Name = "m_tiWizardRenameMember";
					this.m_tiWizardRenameMember.Size = new System.Drawing.Size(66, 20);
					this.m_tiWizardRenameMember.Tag = "RenameMember";
					this.m_tiWizardRenameMember.Text = "Rena&me";
					this.m_tiWizardRenameMember.ToolTipText = "Rename Recipient";
					//
					// m_msMenuBar
					//
					this.m_msMenuBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.BackgroundImage")));
					this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
					this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
					this.m_msMenuBar.Icon = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.Icon")));
					this.m_msMenuBar.LabelText = "Members";
					this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
					this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
					this.m_msMenuBar.Name = "m_msMenuBar";
					this.m_msMenuBar.Size = new System.Drawing.Size(225, 20);
					this.m_msMenuBar.TabIndex = 0;
					this.m_msMenuBar.TabStop = false;
					//
					// toolStripSeparator1
					//
					this.toolStripSeparator1.Name = "toolStripSeparator1";
					this.toolStripSeparator1.Size = new System.Drawing.Size(266, 6);
					//
					// MembersPane
					//
					this.AccessibleName = "MembersPane";
					this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
					this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
					this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
					// Controls are docked from the last one added to the first, so the menu bar
					// and the two toolbars take their strips at the top before the list, added
					// first, fills whatever space is left.
					this.Controls.Add(this.m_lvView);
					this.Controls.Add(this.m_tsWizardToolBar);
					this.Controls.Add(this.m_tsToolBar);
					this.Controls.Add(this.m_msMenuBar);
					// The edit box is added last and stays undocked; EditListView calls
					// BringToFront so it draws over the list.
					this.Controls.Add(this.m_txtEdit);
					this.Margin = new System.Windows.Forms.Padding(0);
					this.Name = "MembersPane";
					this.Size = new System.Drawing.Size(225, 244);
					this.m_cmMenu.ResumeLayout(false);
					this.m_tsToolBar.ResumeLayout(false);
					this.m_tsToolBar.PerformLayout();
					this.m_tsWizardToolBar.ResumeLayout(false);
					this.m_tsWizardToolBar.PerformLayout();
					this.ResumeLayout(false);
					this.PerformLayout();
				}
        #endregion

				/// <summary>
				/// Resolves the owning application window from the assigned command when there is
				/// one, otherwise from the top-level control. The cast throws if the top-level
				/// control is some other form, and yields null if the pane has no top-level control
				/// yet.
				/// </summary>
				internal Taceo Taceo
				{
						get
						{
							if (null != ECommand && null != ECommand.Command)
								return ECommand.Command.Taceo;
							return (Taceo) TopLevelControl;
						}
				}


        /// <summary>
        /// Assigning a command detaches the pane from the previous one and attaches it to the new
        /// one; assigning null leaves the pane disabled with the old rows still shown.
        /// </summary>
        public TELVILIO.Taceo.Core.EditorCommand ECommand
        {
          set
          {
            // Removing with new delegate instances works because delegates compare equal when they
            // share target and method. Unsubscribing first keeps a reassigned pane from handling
            // the same event twice.
            if (null != m_objECommand) {
              CertBundle.CertBundlesUpdated -= new EventHandler (Command_OnContainerUpdated);
              m_objECommand.ContainerUpdated -= new EventHandler (Command_OnContainerUpdated);
              m_objECommand.ReadOnlyChanged -= new EventHandler (Command_OnReadOnlyChanged);
              // Disabled while no command is attached so no handler runs against a missing rights
              // group.
              Enabled = false;
            }
            m_objECommand = value;
            if (null != m_objECommand) {
              CertBundle.CertBundlesUpdated += new EventHandler (Command_OnContainerUpdated);
              m_objECommand.ContainerUpdated += new EventHandler (Command_OnContainerUpdated);
              m_objECommand.ReadOnlyChanged += new EventHandler (Command_OnReadOnlyChanged);
              // Read-only state is applied before the rebuild, because it sets LabelEdit, the
              // context menu and the background that the rebuilt rows and later clicks depend on.
              Command_OnReadOnlyChanged (null, EventArgs.Empty);
              Enabled = true;
              // Fills the list from the new command's rights group at once instead of waiting for
              // its first update event.
              Command_OnContainerUpdated (null, EventArgs.Empty);
            }
          }
          get
          {
            return m_objECommand;
          }
        }


        #region Class Data Members

        /// <summary>
        /// Text of the placeholder row. Every placeholder test in this class compares row text to
        /// this string; the tests never look at a missing Tag.
        /// </summary>
        private string m_strEmptyString = Blather.String ("EmptyEmailString");
        /// <summary>
        /// Grey used to draw the placeholder row's text.
        /// </summary>
        private Color m_clrEmptyColor = SystemColors.ControlDark;
        /// <summary>
        /// Buffer that CertAddressBook.pSingle.AutoComplete fills with matches for the text typed
        /// so far; only its first entry is read.
        /// </summary>
        ArrayList m_arrMatchingAddresses = new ArrayList();
        /// <summary>
        /// Turns auto-completion in m_txtEdit_TextChanged on or off. Backspace clears it and every
        /// other key sets it again, so completion never re-inserts text the user has just deleted.
        /// </summary>
        bool m_bDoTypeAhead = true;
        private int m_nImageCount = -1;

        #endregion
        #region Class Constructors
        /// <summary>
        /// Constructor.  Initialize CLR members, UI components and resources.
        /// </summary>
        public MembersPane()
        {
        	// Resources are applied after InitializeComponent because they overwrite the designer
        	// text and add the state images to the image list it created.
        	InitializeComponent();
        	InitializeResources();

        	DoubleBuffered = true;
        	// The pane stays disabled until the ECommand setter attaches a command.
        	Enabled = false;

					m_nImageCount = m_lstImages.Images.Count;

					// The wizard toolbar stays hidden until InitializeForWizard swaps it in for
					// the normal toolbar.
					m_tsWizardToolBar.Enabled = false;
					m_tsWizardToolBar.Visible = false;
        }
        #endregion

        /// <summary>
        /// Recomputes the enabled state of every menu item and of the active toolbar's buttons. It
        /// is called on click, enter, leave and menu opening, so the commands follow the selection
        /// without any change event of their own.
        /// </summary>
        internal void InitializeCommands()
        {
            // With no window, no command or a closed command, both toolbars are switched off and
            // the menu items keep their previous state.
            if ((null == Taceo) || (null == ECommand) || (null == ECommand.Command) || ECommand.Command.IsClosed) {
              m_tsToolBar.Enabled = m_tsWizardToolBar.Enabled = false;
              return;
            }

            m_tsToolBar.Enabled = !m_bInWizard;
            m_tsWizardToolBar.Enabled = m_bInWizard;

            // b means "a real recipient is selected": at least one row is selected and the first
            // selected row is not the placeholder.
            bool b = (0 != m_lvView.SelectedItems.Count);

            if (b) b = ! m_lvView.SelectedItems[0].Text.Equals (m_strEmptyString);

            // Adding needs only the add right, while update and delete also need a real recipient
            // selected; CanUpdateRecipients itself requires both the add and the delete rights.
            bool add = CanAddRecipients;
            bool update = b && CanUpdateRecipients;
            bool delete = b && CanDeleteRecipients;
						bool blnMultipleSelectionMade = (1 < m_lvView.SelectedItems.Count);

						m_miNewMember.Enabled = add;
						// The BCC item works on a single row or starts a new BCC entry, so it is
						// disabled for multi-row selections.
						m_miUpdateMember.Enabled = (add && ! blnMultipleSelectionMade);
						m_miUpdateMember.Checked = false;

            // The BCC item shows a check mark that mirrors the first selected recipient's BCC box.
            if (b)	m_miUpdateMember.Checked = m_lvView.SelectedItems[0].Checked;

            m_miNewMemberFromAddressBook.Enabled = (add);
            m_miDelete.Enabled = delete;
            m_miRename.Enabled = (update && ! blnMultipleSelectionMade);
						// Copy needs more than one selected row, or one selected row that is not
						// the last. With three rows (two recipients plus the placeholder),
						// selecting only index 2 disables Copy and selecting index 1 enables it.
						m_miCopy.Enabled = (m_lvView.SelectedIndices.Count > 1) || (m_lvView.SelectedIndices.Count > 0 && m_lvView.SelectedIndices[0] != m_lvView.Items.Count - 1);
						// Paste is offered only when the clipboard holds data in the string-array
						// format, the same format that m_miCopy_Click writes.
						m_miPaste.Enabled = (CanAddRecipients && Clipboard.ContainsData(typeof(string[]).FullName));

						// Only the visible toolbar's buttons are updated; the other toolbar was
						// already disabled above.
						if (! m_bInWizard)
						{
							m_tiNewMember.Enabled = add;
							m_tiNewBCCMember.Enabled = add;
							m_tiDeleteMember.Enabled = delete;
							m_tiNewMemberFromAddressBook.Enabled = add;
						}
						else
						{
							m_tiWizardNewMember.Enabled = add;
							m_tiWizardNewBCCMember.Enabled = add;
							m_tiWizardDeleteMember.Enabled = delete;
							m_tiWizardRenameMember.Enabled = (update && ! blnMultipleSelectionMade);
							m_tiWizardNewMemberFromAddressBook.Enabled = add;
						}
        }


				/// <summary>
				/// Switches the pane to its wizard layout by hiding the title bar and the normal
				/// toolbar and showing the wizard toolbar. The flag it sets is read by
				/// InitializeCommands, which is called last so the wizard buttons start in a
				/// consistent state.
				/// </summary>
				internal void InitializeForWizard()
				{
					m_bInWizard = true;
					SuspendLayout();
					m_msMenuBar.Visible = false;
					m_msMenuBar.Enabled = false;
					m_tsToolBar.Visible = false;
					m_tsToolBar.Enabled = false;
					m_tsWizardToolBar.Visible = true;
					m_tsWizardToolBar.Enabled = true;
					// The border is removed in wizard mode, where the pane is hosted without its
					// usual frame.
					BorderStyle = BorderStyle.None;
					ResumeLayout();
					PerformLayout();
					InitializeCommands();
				}

        #region InitializeResources
        /// <summary>
        /// Adds the two state images and sets the text, tooltips and accessible names of the menus
        /// and buttons to the strings Blather.String returns for each key.
        /// </summary>
        void InitializeResources()
        {
        	// The order of these two Add calls fixes the state-image indexes: "Recipient" becomes
        	// 0 (unchecked) and "BCCRecipient" becomes 1 (checked).
        	m_lstImages.Images.Add("Recipient", TELVILIO.Taceo.Properties.Resources.Recipient);
        	m_lstImages.Images.Add("BCCRecipient", TELVILIO.Taceo.Properties.Resources.AddBCCRecipient);

        	m_miNewMember.Text = Blather.String("Editor_MembersPane_NewMember_MenuItem");
        	m_miUpdateMember.Text = Blather.String("Editor_MembersPane_NewBCCMember_MenuItem");
        	m_miNewMemberFromAddressBook.Text = Blather.String("Editor_MembersPane_NewMemberFromAddressBook_MenuItem");
        	m_miCopy.Text = Blather.String("Editor_MembersPane_Copy_MenuItem");
        	m_miPaste.Text = Blather.String("Editor_MembersPane_Paste_MenuItem");
        	m_miDelete.Text = Blather.String("Editor_MembersPane_Delete_MenuItem");
        	m_miRename.Text = Blather.String("Editor_MembersPane_Rename_MenuItem");

        	m_tiNewMember.AccessibleName = Blather.String("Editor_MembersPane_NewMember_ToolItem_AccessibleName");
        	m_tiNewMember.Text = Blather.String("Editor_MembersPane_NewMember_ToolItem");
        	m_tiNewMember.ToolTipText = Blather.String("Editor_MembersPane_NewMember_ToolItem_ToolTipText");

        	m_tiNewBCCMember.AccessibleName = Blather.String("Editor_MembersPane_NewBCCMember_ToolItem_AccessibleName");
        	m_tiNewBCCMember.Text = Blather.String("Editor_MembersPane_NewBCCMember_ToolItem");
        	m_tiNewBCCMember.ToolTipText = Blather.String("Editor_MembersPane_NewBCCMember_ToolItem_ToolTipText");

        	m_tiDeleteMember.AccessibleName = Blather.String("Editor_MembersPane_DeleteMember_ToolItem_AccessibleName");
        	m_tiDeleteMember.Text = Blather.String("Editor_MembersPane_DeleteMember_ToolItem");
        	m_tiDeleteMember.ToolTipText = Blather.String("Editor_MembersPane_DeleteMember_ToolItem_ToolTipText");

        	m_tiNewMemberFromAddressBook.AccessibleName = Blather.String("Editor_MembersPane_NewMemberFromAddressBook_ToolItem_AccessibleName");
        	m_tiNewMemberFromAddressBook.Text = Blather.String("Editor_MembersPane_NewMemberFromAddressBook_ToolItem");
        	m_tiNewMemberFromAddressBook.ToolTipText = Blather.String("Editor_MembersPane_NewMemberFromAddressBook_ToolItem_ToolTipText");

        	m_tiWizardNewMember.AccessibleName = Blather.String("Editor_MembersPane_WizardNewMember_ToolItem_AccessibleName");
        	m_tiWizardNewMember.Text = Blather.String("Editor_MembersPane_WizardNewMember_ToolItem");
        	m_tiWizardNewMember.ToolTipText = Blather.String("Editor_MembersPane_WizardNewMember_ToolItem_ToolTipText");

        	m_tiWizardNewBCCMember.AccessibleName = Blather.String("Editor_MembersPane_WizardNewBCCMember_ToolItem_AccessibleName");
        	m_tiWizardNewBCCMember.Text = Blather.String("Editor_MembersPane_WizardNewBCCMember_ToolItem");
        	m_tiWizardNewBCCMember.ToolTipText = Blather.String("Editor_MembersPane_WizardNewBCCMember_ToolItem_ToolTipText");

        	m_tiWizardDeleteMember.AccessibleName = Blather.String("Editor_MembersPane_WizardDeleteMember_ToolItem_AccessibleName");
        	m_tiWizardDeleteMember.Text = Blather.String("Editor_MembersPane_WizardDeleteMember_ToolItem");
        	m_tiWizardDeleteMember.ToolTipText = Blather.String("Editor_MembersPane_WizardDeleteMember_ToolItem_ToolTipText");

        	m_tiWizardNewMemberFromAddressBook.AccessibleName = Blather.String("Editor_MembersPane_WizardNewMemberFromAddressBook_ToolItem_AccessibleName");
        	m_tiWizardNewMemberFromAddressBook.Text = Blather.String("Editor_MembersPane_WizardNewMemberFromAddressBook_ToolItem");
        	m_tiWizardNewMemberFromAddressBook.ToolTipText = Blather.String("Editor_MembersPane_WizardNewMemberFromAddressBook_ToolItem_ToolTipText");

        	m_tiWizardRenameMember.AccessibleName = Blather.String("Editor_MembersPane_WizardRenameMember_ToolItem_AccessibleName");
        	m_tiWizardRenameMember.Text = Blather.String("Editor_MembersPane_WizardRenameMember_ToolItem");
        	m_tiWizardRenameMember.ToolTipText = Blather.String("Editor_MembersPane_WizardRenameMember_ToolItem_ToolTipText");

        	m_tsToolBar.AccessibleName = Blather.String("Editor_MembersPane_ToolBar_AccessibleName");
        	m_tsWizardToolBar.AccessibleName = Blather.String("Editor_MembersPane_WizardToolBar_AccessibleName");
        	m_lvView.AccessibleName = Blather.String("Editor_MembersPane_TreeView_AccessibleName");
        	m_msMenuBar.LabelText = Blather.String("Editor_MembersPane_Label");
        	AccessibleName = Blather.String("Editor_MembersPane_AccessibleName");
        }
        #endregion
        #region EditListView
        /// <summary>
        /// Places the overlay text box over m_lviEditItem, fills it with that row's text, selects
        /// all of it and gives it focus. m_lviEditItem must be set by the caller first.
        /// </summary>
        void EditListView()
        {
            // The list's context menu is removed while the overlay is open and restored by
            // m_txtEdit_LostFocus.
            m_lvView.ContextMenuStrip = null;
						// Rows are taken to be the edit box height minus 3 pixels tall. With a
						// list 174 high and an edit box 20 high, 174 / 17 = 10, minus 1 gives 9
						// visible rows.
						int nItemsPerView = m_lvView.Height / (m_txtEdit.Height - 3) - 1;
						// The text starts after the 16-pixel state image plus 6 pixels of spacing,
						// so the box is indented 22 pixels to line up with it.
						int nColumnIndent = m_lstImages.ImageSize.Width + 6;
						// The row at the list's top-left corner is the first visible row; its
						// index is the scroll offset, and 0 is used when the list is empty.
						ListViewItem lviStart = m_lvView.GetItemAt (0, 0);
            int start = 0;
						if ( null != lviStart)
						{
							start = lviStart.Index;
						}
						m_txtEdit.Location = m_lvView.Location;
						// Offsets the box by the edited row's position within the visible rows.
						// With row height 17, top row 5 and edited row 12, the box moves down 17 *
						// min(7, 9) = 119 pixels; rows further down are clamped to the last
						// visible slot.
						m_txtEdit.Top += (m_txtEdit.Height-3) * Math.Min(m_lviEditItem.Index-start, nItemsPerView);
						m_txtEdit.Width = m_lvView.ClientSize.Width - nColumnIndent;
						m_txtEdit.Left += nColumnIndent;
            m_txtEdit.Text = m_lviEditItem.Text;
						// Selecting all of the text lets the first keystroke replace the old
						// address.
						m_txtEdit.Select (0, m_txtEdit.Text.Length);
						if (! m_txtEdit.Visible)
							m_txtEdit.Show ();
						// Raises the box above the list so it draws on top of the row it covers.
						m_txtEdit.BringToFront ();
						m_txtEdit.Focus ();
        }
        #endregion

				#region RemoveSelected()
				/// <summary>
				/// Removes every selected recipient row from both the rights group and the list,
				/// after checking the delete right. A selection that is only the placeholder row
				/// returns at once, without the denial message.
				/// </summary>
				void RemoveSelected ()
				{
					if (1 == m_lvView.SelectedItems.Count && m_lvView.SelectedItems[0].Text == m_strEmptyString)
						return;

					if (CanDeleteRecipients)
					{
						// The rows are gathered first and removed in a second loop, because
						// removing items changes the SelectedItems collection being enumerated.
						ArrayList alstToRemove = new ArrayList ();

	          foreach (ListViewItem lvi in m_lvView.SelectedItems)
	            if (lvi.Text != m_strEmptyString)
	              alstToRemove.Add (lvi);

	          foreach (ListViewItem lvi in alstToRemove)
	          {
	            RMCRecipientNode rmcrn = lvi.Tag as RMCRecipientNode;
	            // Rows without a recipient node in their Tag are skipped, so only rows backed by a
	            // node are removed.
	            if (null != rmcrn)
	            {
	              ECommand.RightsGroup.RemoveRecipient (rmcrn);
	              m_lvView.Items.Remove (lvi);
	            }
	          }
	          // The container is marked dirty once after the whole batch.
	          ECommand.Command.DirtyContainer ();
					}
					else
						MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));
				}
				#endregion

				#region RMC Change Commands
        /// <summary>
        /// Adds a recipient to the rights group and marks the container dirty, returning the new
        /// node. Without the add right it shows the denial message and returns null, which callers
        /// treat as "cancel".
        /// </summary>
        private RMCRecipientNode TryAddRecipient (string name, bool isBCC)
        {
          // add the user into the container
          if (CanAddRecipients)
          {
            RMCRecipientNode rmcRN = ECommand.RightsGroup.AddRecipient (name, isBCC);
            ECommand.Command.DirtyContainer();
						return rmcRN;
          }
          else
	          MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));

          return null;
        }

				/// <summary>
				/// Removes a recipient node and marks the container dirty, returning true. Without
				/// the delete right it shows the denial message and returns false so the row stays.
				/// </summary>
				private bool TryDeleteRecipient (RMCRecipientNode node)
				{
          if (CanDeleteRecipients)
          {
            ECommand.RightsGroup.RemoveRecipient (node);
            ECommand.Command.DirtyContainer();
						return true;
          }
          else
	          MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));

          return false;
				}

				/// <summary>
				/// Changes a recipient's name and BCC flag in place.
				/// </summary>
				private bool TryUpdateRecipient (RMCRecipientNode node, string newName, bool isBCC)
				{
  	      // An unchanged name and flag count as success without a rights check or a dirty mark.
  	      if (node.pName == newName && node.pIsBCC == isBCC)
  	        return true;

          // update the user in the container
          if (CanUpdateRecipients)
          {
  	        string strOldName = node.pName;
  	        bool blnWasBCC = node.pIsBCC;

						//the pName (ContainerAuthor) and pIsBCC (IsBCC) must change in a particular order.
						//the setter knows to make this special condition.
						node.pName = newName;
						node.pIsBCC = isBCC;

          	ECommand.Command.DirtyContainer();
						return true;
          }
          else
	          MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));

          return false;
				}
				#endregion

        /// <summary>
        /// Updating is done by changing an existing node, yet it requires both the add and the
        /// delete right.
        /// </summary>
        bool CanUpdateRecipients { get { return CanAddRecipients && CanDeleteRecipients; } }

        bool CanAddRecipients
        {
          get
          {
            // With no open command, every permission check answers false.
            if (null == ECommand || null == ECommand.Command || ECommand.Command.IsClosed)
	            return false;
            return ECommand.Command.Container.pAuthor.IsPermitted (ECommand.RightsGroup, RightsFieldID.ADD_RECIPIENTS, true, false);
          }
        }

        bool CanDeleteRecipients
        {
          get
          {
            if (null == ECommand || null == ECommand.Command || ECommand.Command.IsClosed)
	            return false;
            return ECommand.Command.Container.pAuthor.IsPermitted (ECommand.RightsGroup, RightsFieldID.DELETE_RECIPIENTS, true, false);
          }
        }
        #region CommandEvent_OnReadOnlyChanged
        /// <summary>
        /// Applies the command's read-only state: it disables the edit box and normal toolbar,
        /// turns off LabelEdit, detaches the context menu and greys the list background. LabelEdit
        /// then serves as this pane's "editable" flag for clicks and the LostFocus handler.
        /// </summary>
        private void Command_OnReadOnlyChanged (object sender, EventArgs e)
        {
          if (null != m_txtEdit) m_txtEdit.Enabled = !ECommand.ReadOnly;
          m_tsToolBar.Enabled = m_lvView.LabelEdit = !ECommand.ReadOnly;
          m_lvView.ContextMenuStrip = ! ECommand.ReadOnly ? m_cmMenu : null;
          m_lvView.BackColor = ! ECommand.ReadOnly ? SystemColors.Window : SystemColors.InactiveBorder;
        }
        #endregion

        #region CommandEvent_OnContainerUpdated
        /// <summary>
        /// Method invoked when the document of the editor this control is associated with
        /// has had its container updated.  This method sets its own UI to reflect the changes.
        /// </summary>
        private void Command_OnContainerUpdated (object sender, EventArgs e)
        {
            // Rebuilds the whole list from the rights group, keeping each recipient node in its
            // row's Tag. Nothing happens while no command is attached.
            if (null == ECommand || null == ECommand.Command)
              return;

            // The check handler is detached during the rebuild so setting each row's Checked state
            // cannot be forced back or counted as a user toggle.
            m_lvView.ItemCheck -= m_lvView_ItemCheck;
            
            m_lvView.SuspendLayout();
            m_lvView.Items.Clear();

            RMCRecipientNode[] rmcrns = ECommand.RightsGroup.GetRecipients();
            foreach (RMCRecipientNode rmcrn in rmcrns)
              if (rmcrn.IsBCCVisible() || !rmcrn.pIsBCC || ! (ECommand.Command.DefaultAuthor != rmcrn.pName))
              {
                ListViewItem item = new ListViewItem (rmcrn.pName);
                item.Tag = rmcrn;
                // Names for which CertBundle.Exists returns true are drawn in blue; the others use
                // the normal window text colour.
                if (CertBundle.Exists (rmcrn.pName))
                  item.ForeColor = Color.Blue;
                else
                  item.ForeColor = SystemColors.WindowText;
                // Starts every row on state image 1; the Checked assignment below then sets the
                // image to match the BCC flag.
                item.StateImageIndex = 1;

                m_lvView.Items.Add (item);
                // The ignore flag is kept as well while setting Checked, in addition to the
                // detached handler.
                m_bIgnoreCheck = true;
                item.Checked = rmcrn.pIsBCC;
                m_bIgnoreCheck = false;
              }

            // The placeholder row exists only when editing is allowed, and it is always appended
            // last. Other handlers rely on that when they take the final row as the place to type
            // a new recipient.
            if (! ECommand.ReadOnly) {
              ListViewItem item = new ListViewItem (m_strEmptyString);
              item.ForeColor = m_clrEmptyColor;
              m_lvView.Items.Add (item);
            }
            // Pending window messages are processed while the check handler is still detached.
            Application.DoEvents();
            m_lvView.ResumeLayout();
            m_lvView.ItemCheck += m_lvView_ItemCheck;
        }
        #endregion
        #region m_lvView ListView Event Methods

        #region ListView_ItemCheck
        /// <summary>
        /// Keeps each check box equal to its node's BCC flag by overriding any toggle that arrives
        /// while m_bIgnoreCheck is clear. Users change BCC through the BCC menu item instead, which
        /// updates the node and the box together.
        /// </summary>
        private void m_lvView_ItemCheck (object sender, ItemCheckEventArgs e)
        {
          if (m_bIgnoreCheck)
            return;

          ListViewItem item = m_lvView.Items[e.Index];
          RMCRecipientNode node = item.Tag as RMCRecipientNode;
          // A row without a node, such as the placeholder, keeps whatever check state it already
          // has.
          if (null == node)
          {
            e.NewValue = e.CurrentValue;
            return;
          }

          e.NewValue = (node.pIsBCC ? CheckState.Checked : CheckState.Unchecked);
        }
        #endregion

        #region ListView_BeforeLabelEdit
        /// <summary>
        /// Cancels every built-in label edit, so all typing goes through the overlay text box
        /// instead of the list's own editor.
        /// </summary>
        private void m_lvView_BeforeLabelEdit (object sender, LabelEditEventArgs e)
        {
          e.CancelEdit = true;
        }
        #endregion

        #region ListView_AfterLabelEdit
        /// <summary>
        /// Commits a built-in label edit with the same rules as m_txtEdit_LostFocus: a valid
        /// address typed into the placeholder adds a recipient and a new placeholder, an empty
        /// label deletes the recipient, and a valid address renames it. Every other case cancels
        /// the edit.
        /// </summary>
        private void m_lvView_AfterLabelEdit (object sender, LabelEditEventArgs e)
        {
          ListViewItem item = m_lvView.Items[e.Item];
          // For the placeholder row, the check box chosen beforehand decides whether the new
          // recipient is added as BCC.
          if (item.Text == m_strEmptyString)
          {
            if (EmailUtil.IsValidEmail (e.Label))
            {
              RMCRecipientNode node = TryAddRecipient (e.Label, item.Checked);
              if (null == node)
              {
								e.CancelEdit = true;
                return;
              }

              item.Tag = node;
              item.ForeColor = SystemColors.WindowText;

              ListViewItem empty = new ListViewItem (m_strEmptyString);
              empty.ForeColor = m_clrEmptyColor;
              m_lvView.Items.Add (empty);
            }
            else
              e.CancelEdit = true;
            return;
          }

          // checks if there is no change
          if (e.Label == item.Text)
          {
            // An unchanged label is cancelled so nothing is marked dirty.
            e.CancelEdit = true;
            return;
          }

          // Clearing a recipient's label deletes it. The edit is cancelled in both outcomes,
          // because the row is either gone or keeps its old text.
          if (e.Label == string.Empty)
          {
            if (TryDeleteRecipient (item.Tag as RMCRecipientNode))
              m_lvView.Items.RemoveAt (e.Item);
            e.CancelEdit = true;
            return;
          }

          // A rename is accepted only for a valid address and only if TryUpdateRecipient succeeds.
          if (EmailUtil.IsValidEmail (e.Label))
          {
            if (! TryUpdateRecipient (item.Tag as RMCRecipientNode, e.Label, item.Checked))
            {
              e.CancelEdit = true;
              return;
            }
          }
          else
					{
            e.CancelEdit = true;
					}
        }
        #endregion

        #region ListView_KeyUp
        /// <summary>
        /// Delete removes the selected recipients, F2 opens the overlay on a single selected row,
        /// and Space goes through the rename path, which edits the first selected row.
        /// </summary>
        private void m_lvView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        	if (e.KeyData == Keys.Delete)	//delete
        	{
            RemoveSelected();
          	e.Handled = true;
        	}

        	if (e.KeyData == Keys.F2 && 1 == m_lvView.SelectedItems.Count)	//f2
        	{
            m_lviEditItem = m_lvView.SelectedItems[0];
            EditListView();
        	}

        	if (e.KeyData == Keys.Space)	//space
        	{
        		m_miRename_Click(null, EventArgs.Empty);
        	}
        }
        #endregion

        #region ListView_DoubleClick
        /// <summary>
        /// Double-clicking a row opens the overlay on the row under the mouse, but only while the
        /// list is editable.
        /// </summary>
        private void m_lvView_DoubleClick (object sender, EventArgs e)
        {
          DebugLog.BeginMethodEntry ("GroupMemberControl.listView_DoubleClick ()");

          // LabelEdit is true exactly when the command is not read-only, as set by
          // Command_OnReadOnlyChanged.
          if (m_lvView.LabelEdit) {
            Point click = m_lvView.PointToClient (Control.MousePosition);
            ListViewItem item = m_lvView.GetItemAt (click.X, click.Y);
            if (null != item) {
              m_lviEditItem = item;
              EditListView();
            }
          }

          DebugLog.EndMethodEntry();
        }
        #endregion

        #region ListView_SizeChanged
        /// <summary>
        /// Keeps the only column 2 pixels narrower than the client area so rows fill the width.
        /// </summary>
        private void m_lvView_SizeChanged (object sender, EventArgs e)
        {
            m_lvView.Columns[0].Width = m_lvView.ClientSize.Width - 2;
        }
        #endregion

        #region ListView_Click
        /// <summary>
        /// Refreshes the command states, then starts an edit when the click lands on the last row
        /// of an editable list, which is where the placeholder sits.
        /// </summary>
        private void m_lvView_Click(object sender, System.EventArgs e)
        {
        	InitializeCommands();

          Point click = m_lvView.PointToClient (Control.MousePosition);
          ListViewItem item = m_lvView.GetItemAt (click.X, click.Y);

          // Hit-testing at the mouse position means a click on empty space below the rows finds no
          // item and starts no edit.
          if (null != item && m_lvView.Items[m_lvView.Items.Count-1] == item && m_lvView.LabelEdit)	//clicking on the depression at the end for a new item
          {
            m_lviEditItem = item;
            // Whether the clicked last row is the placeholder decides if Enter later adds a new
            // entry or just ends the edit.
            if (item.Text.Equals(m_strEmptyString))
						{
            	m_bAddingNewMember = true;
            }
						else
						{
            	m_bAddingNewMember = false;
            }
            EditListView();
          }
        }
        #endregion

        #region ListView_Leave
        /// <summary>
        /// Leaving the list refreshes the enabled states so commands that depend on the selection
        /// follow the focus change.
        /// </summary>
        private void m_lvView_Leave(object sender, System.EventArgs e)
        {
        	InitializeCommands();
        }
        #endregion

        #region ListView_Enter
        /// <summary>
        /// Entering the list refreshes the enabled states for the current selection.
        /// </summary>
        private void m_lvView_Enter(object sender, System.EventArgs e)
        {
        	InitializeCommands();
        }
        #endregion
        #endregion
        #region m_tsToolBar ToolStrip Event Methods

        #region ToolStrip_ButtonClick
        /// <summary>
        /// Handles clicks from both toolbars by upper-casing the clicked item's Tag and running the
        /// matching command. For example, the Tag "NewMember" becomes "NEWMEMBER" and opens a new
        /// entry; items with no Tag or an unknown Tag do nothing.
        /// </summary>
        private void m_tsToolBar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
					// bail unless this is a tool button click

					if (null == e.ClickedItem.Tag) return;

					// get tool event command

					switch (((string) e.ClickedItem.Tag).ToUpper())
					{
						case "NEWMEMBER":			m_miNewMember_Click(null, EventArgs.Empty);		break;
						case "NEWBCCMEMBER":		m_tiNewBCCMember_Click(null, EventArgs.Empty);   break;
            case "DELETEMEMBER":    RemoveSelected();   break;
						case "CONTACTS":  			m_miNewMemberFromAddressBook_Click(null, EventArgs.Empty);		break;
						// Rename runs only when something is selected, because it edits the first
						// selected row.
						case "RENAMEMEMBER":		if (m_lvView.SelectedIndices.Count > 0) m_miRename_Click(null, EventArgs.Empty);		break;
						default:				break;
					}
        }
        #endregion

        #region NewMemberTool_Click
        /// <summary>
        /// Opens the overlay on the last row to type a new non-BCC recipient, after checking the
        /// add right. The last row is expected to be the placeholder.
        /// </summary>
        private void m_miNewMember_Click(object sender, System.EventArgs e)
        {
        	ListViewItem item = null;
          if (CanAddRecipients)
          {
            // The list ends with the placeholder when the command is editable, so the last item is
            // where new recipients are typed.
            item = m_lvView.Items[m_lvView.Items.Count - 1];
            // Clearing the check box is a programmatic change, so the ignore flag lets it past
            // m_lvView_ItemCheck; this check box is later read as the BCC choice.
            m_bIgnoreCheck = true;
            item.Checked = false;
            m_bIgnoreCheck = false;
            m_lviEditItem = item;
            // Scrolls the placeholder into view first so the position EditListView computes falls
            // on a visible row.
            m_lviEditItem.EnsureVisible();

            m_bAddingNewMember = true;
            EditListView();
          }
          else
	          MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));
        }
        #endregion

        #region UpdateMemberTool_Click
        /// <summary>
        /// Toggles BCC on the selected recipients, or starts a new BCC entry when nothing is
        /// selected or only the last row is.
        /// </summary>
        private void m_miUpdateMember_Click(object sender, System.EventArgs e)
        {
					// With two recipients and the placeholder (three rows), selecting only index 2
					// takes the new-BCC path, while selecting index 0 toggles that recipient.
					if ((0 == m_lvView.SelectedIndices.Count || (1 == m_lvView.SelectedIndices.Count && m_lvView.SelectedIndices[0] == m_lvView.Items.Count- 1)))
					{
						m_tiNewBCCMember_Click (null, System.EventArgs.Empty);
						return;
					}
					if (CanUpdateRecipients)
					{
            // The ignore flag covers the whole loop so each Checked flip passes the ItemCheck
            // handler unchanged.
            m_bIgnoreCheck = true;
            foreach (ListViewItem item in m_lvView.SelectedItems)
            {
              RMCRecipientNode rmcrn = item.Tag as RMCRecipientNode;
              if (null != rmcrn)
              {
								// The node's flag and the row's check box are flipped together,
								// keeping the invariant that m_lvView_ItemCheck enforces.
								rmcrn.pIsBCC = !rmcrn.pIsBCC;
	            	item.Checked = ! item.Checked;
              }
            }
            // Marked dirty even when every selected row lacked a node and nothing was toggled.
            ECommand.Command.DirtyContainer();
            m_bIgnoreCheck = false;
					}
					else
						MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));
        }
        #endregion

        #region NewBCCMemberTool_Click
        /// <summary>
        /// Same as starting a new member, except the placeholder's check box is set first, so the
        /// address typed next is added as a BCC recipient.
        /// </summary>
        private void m_tiNewBCCMember_Click(object sender, System.EventArgs e)
        {
        	ListViewItem item = null;
          if (CanAddRecipients)
          {
            item = m_lvView.Items[m_lvView.Items.Count - 1];
            m_bIgnoreCheck = true;
            item.Checked = true;
            m_bIgnoreCheck = false;
            m_lviEditItem = item;
            m_lviEditItem.EnsureVisible();

            m_bAddingNewMember = true;
            EditListView();
          }
          else
	          MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));
        }
        #endregion

        #region NewMemberFromAddressBookTool_Click
        /// <summary>
        /// Opens the address-book dialog for the current command and, after OK, marks the container
        /// dirty and rebuilds the list from the rights group.
        /// </summary>
        private void m_miNewMemberFromAddressBook_Click (object sender, EventArgs e)
        {
					// The denial message appears only when both the add and the delete rights are
					// missing; with either right the dialog opens.
					if (! CanAddRecipients && ! CanDeleteRecipients)
					{
						MessageManager.RightsDenial (Parent, Blather.String ("MessageRightsFail"));
						return;
					}

					TELVILIO.Taceo.Components.Dialogs.AddressDialog dlgAddressBook = new TELVILIO.Taceo.Components.Dialogs.AddressDialog(ECommand);
          // The dialog is shown modally, owned by the application window that the Taceo property
          // resolves.
          if (DialogResult.OK == dlgAddressBook.ShowDialog (Taceo))
          {
            //	don't call TryAddRecipient, this function should have added recipients, but if the user was rw=disabled we should have prevented from
						//		coming here already.
            ECommand.Command.DirtyContainer();
            // The rows are rebuilt from the rights group rather than patched, since the changes
            // were made on the command passed to the dialog.
            Command_OnContainerUpdated(null, EventArgs.Empty);
          }
        }
        #endregion

        #region RenameMember_Click
        /// <summary>
        /// Opens the overlay on the first selected row and marks the edit as a rename, so Enter
        /// ends the edit rather than starting a new entry.
        /// </summary>
        private void m_miRename_Click(object sender, System.EventArgs e)
        {
          if (m_lvView.SelectedItems.Count.Equals(0))
            return;
          
          m_lviEditItem = m_lvView.SelectedItems[0];
          m_bAddingNewMember = false;
          EditListView();
        }
        #endregion

        #region DeleteMember_Click
        /// <summary>
        /// Clears the new-entry flag, then deletes the selected recipients through RemoveSelected,
        /// which does the rights check.
        /// </summary>
        private void m_miDelete_Click(object sender, System.EventArgs e)
        {
          if (m_lvView.SelectedItems.Count.Equals(0))
            return;
          
          m_bAddingNewMember = false;
          RemoveSelected();
        }
        #endregion

        #region AddRecipientMenu_Click
        /// <summary>
        /// Adds each valid address from a string array on the clipboard as a non-BCC recipient,
        /// skipping invalid entries without a message, then marks the container dirty and rebuilds
        /// the list.
        /// </summary>
        private void m_miPaste_Click(object sender, System.EventArgs e)
        {
          if (CanAddRecipients)
          {
            // Reads the string-array format written by m_miCopy_Click; InitializeCommands enables
            // this item only while the clipboard contains that format.
            string[] rgstrAddresses = (string[]) Clipboard.GetDataObject().GetData(typeof(string[]));
            foreach (string strAddress in rgstrAddresses)
              if (EmailUtil.IsValidEmail(strAddress))
                ECommand.RightsGroup.AddRecipient(strAddress, false);

            ECommand.Command.DirtyContainer();
            // A full rebuild puts the new rows in rights-group order and re-adds the placeholder
            // at the end.
            Command_OnContainerUpdated(null, EventArgs.Empty);
          }
          else
            MessageManager.RightsDenial (Taceo, Blather.String ("MessageRightsFail"));
        }
        #endregion

        #region CopyRecipientMenu_Click
        /// <summary>
        /// Places the text of every selected row except the placeholder on the clipboard as a
        /// string array; the second argument to SetDataObject keeps the data available after the
        /// application exits.
        /// </summary>
        private void m_miCopy_Click(object sender, System.EventArgs e)
        {
          ArrayList alstAddresses = new ArrayList();
          foreach (ListViewItem lvi in m_lvView.SelectedItems)
            if (lvi.Text != m_strEmptyString)
              alstAddresses.Add(lvi.Text);
          Clipboard.SetDataObject((string[]) alstAddresses.ToArray(typeof(string)), true);  
        }
        #endregion

        #region ContextMenu_Opening
        /// <summary>
        /// Refreshes the item states just before the menu appears, since the selection may have
        /// changed since the last refresh.
        /// </summary>
        private void m_cmMenu_Opening(object sender, CancelEventArgs e)
        {
          InitializeCommands ();
        }
        #endregion
        #endregion

        #region m_txtEdit TextBox Event Methods
        #region Text_Changed
        /// <summary>
        /// Completes the typed text from the address book while type-ahead is on. The first match
        /// replaces the text, and the added tail is selected so the next keystroke overwrites it.
        /// </summary>
        private void m_txtEdit_TextChanged(object sender, EventArgs e)
        {
          if (m_bDoTypeAhead)
          {
            // AutoComplete fills m_arrMatchingAddresses with the contacts matching the typed text;
            // only the first match is used.
            ZalraRio.CertAddressBook.pSingle.AutoComplete(m_txtEdit.Text, m_arrMatchingAddresses);
            int nStart = m_txtEdit.Text.Length;
            if (m_arrMatchingAddresses.Count != 0)
            {
              ZalraRio.CertAddressBook.Contact c = m_arrMatchingAddresses[0] as ZalraRio.CertAddressBook.Contact;
              // The contact's email is used when it starts with the lower-cased typed text;
              // otherwise its nickname is shown.
              if (c.pEmailAddress.StartsWith(m_txtEdit.Text.ToLower()))
                m_txtEdit.Text = c.pEmailAddress;
              else
                m_txtEdit.Text = c.pNickName;
              // Selects only the completed tail. Typing "jo" and matching a 16-character address
              // selects 14 characters starting at index 2.
              m_txtEdit.Select(nStart, m_txtEdit.Text.Length - nStart);
            }
          }
        }
        #endregion

        #region OnKeyPress

        /// <summary>
        /// Handles the keys that end or adjust an edit in the overlay; KeyPress runs before the
        /// text changes, so the type-ahead flag is set before m_txtEdit_TextChanged reads it.
        /// </summary>
        private void m_txtEdit_KeyPress (object sender, KeyPressEventArgs e)
        {
					switch(e.KeyChar)
          { //CR is the ENTER key, ESC = (ASCII)27, BACK=(ASCII)8
          case (char)13://carriage return
          {
						// When adding, Enter commits the entry through the LostFocus logic and
						// then opens a fresh entry for a non-BCC recipient.
						if (m_bAddingNewMember)
						{
							m_txtEdit_LostFocus(sender, System.EventArgs.Empty);
							m_miNewMember_Click(sender, System.EventArgs.Empty);
						}
						else
						{
							// For a rename, Enter moves focus back to the list, which raises
							// LostFocus and commits the edit there.
							m_bDoTypeAhead = true;
							m_lvView.Focus ();
						}

            e.Handled = true;
            break;
          }
          case (char)8: //backspace
          {
            // Backspace turns type-ahead off so removing the selected completion does not bring it
            // straight back.
            m_bDoTypeAhead = false;
            break;
          }
          case (char)27: //esc
          {
            // Escape restores the row's original text before hiding the box, so the commit logic
            // in m_txtEdit_LostFocus finds nothing changed if it runs as focus leaves.
            m_txtEdit.Text = m_lviEditItem.Text;
            m_txtEdit.Hide ();
            e.Handled = true;
            break;
          }
          // A comma or semicolon separates recipients: it commits the current entry and starts
          // another, and the separator character itself is never typed.
          case ',' : case ';':
          {
						m_txtEdit_LostFocus(sender, System.EventArgs.Empty);
						m_miNewMember_Click(sender, System.EventArgs.Empty);
						e.Handled = true;
            break;
          }
          default:
          {
            m_bDoTypeAhead = true;
            break;
          }
          } // end switch
        }
        #endregion

        #region OnLostFocus

        /// <summary>
        /// Commits the overlay's text into m_lviEditItem. For the placeholder it adds a recipient
        /// from an address or a nickname and reopens the editor on a new placeholder; for an
        /// existing recipient it keeps, deletes or renames it.
        /// </summary>
        private void m_txtEdit_LostFocus (object sender, EventArgs e)
        {
        	// Gives the list its context menu back now that the edit is ending.
        	m_lvView.ContextMenuStrip = m_cmMenu;

          // Editing the placeholder means adding; its check box carries the BCC choice made
          // through the new-member or new-BCC commands.
          if (m_lviEditItem.Text == m_strEmptyString)
          {
            DebugLog.WriteLine ("Edited the blank item at the end");

            // A valid address becomes a recipient, the row takes its text and colour, and a new
            // placeholder is appended.
            if (EmailUtil.IsValidEmail (m_txtEdit.Text))
            {
              DebugLog.WriteLine ("User entered a valid email address");
              RMCRecipientNode node = TryAddRecipient (m_txtEdit.Text, m_lviEditItem.Checked);

              // When the add is denied, the overlay stays open with the typed text.
              if (null == node)
                return;

              m_lviEditItem.Tag = node;
              // Rows are coloured blue when CertBundle.Exists returns true for the address,
              // matching Command_OnContainerUpdated.
              if (CertBundle.Exists (m_txtEdit.Text))
                m_lviEditItem.ForeColor = Color.Blue;
              else
                m_lviEditItem.ForeColor = SystemColors.WindowText;
              m_lviEditItem.Text = m_txtEdit.Text;
              
              ListViewItem empty = new ListViewItem (m_strEmptyString);
              empty.ForeColor = m_clrEmptyColor;
              m_lvView.Items.Add (empty);
            }
            else
              if (CertAddressBook.IsValidNickName (m_txtEdit.Text))
              {
                // A valid nickname is turned into its email address, which is added instead of the
                // nickname; a nickname with no address adds nothing.
                DebugLog.WriteLine ("User entered a nickname");
                // Rows added from a nickname are always coloured blue here.
                string strEmail = CertAddressBook.NickNameToEmail (m_txtEdit.Text);
                if (null == strEmail)
                  return;
                RMCRecipientNode node = TryAddRecipient (strEmail, m_lviEditItem.Checked);
                if (null == node)
                  return;
                
                m_lviEditItem.Tag = node;
                m_lviEditItem.ForeColor = Color.Blue;
                m_lviEditItem.Text = strEmail;
              
                ListViewItem empty = new ListViewItem (m_strEmptyString);
                empty.ForeColor = m_clrEmptyColor;
                m_lvView.Items.Add (empty);
              }
              else
              {
                // Text that is neither an address nor a nickname is dropped: the overlay hides and
                // nothing is added.
                m_txtEdit.Hide ();
                DebugLog.WriteLine ("User Entered Garbage.  Stupid User...");
                return;
              }

            // After a successful add the list is rebuilt from the rights group, so the rows just
            // edited are replaced by fresh ones in group order.
            Command_OnContainerUpdated (this, EventArgs.Empty);
            Application.DoEvents ();

						// While editing is allowed, the overlay reopens on the new placeholder so
						// the next recipient can be typed straight away.
						if (m_lvView.LabelEdit)
						{
		            m_lviEditItem = m_lvView.Items[m_lvView.Items.Count-1];
		            EditListView();
		            return;
						}
          }
          else
          {
						// For an existing recipient the overlay closes first, whatever the
						// outcome.
						m_txtEdit.Hide ();

            DebugLog.WriteLine ("Edited an existing Recipient");
            // Unchanged text ends the edit without touching the container.
            if (m_txtEdit.Text == m_lviEditItem.Text)
            {
              DebugLog.WriteLine ("User didn't make any changes");
              return;
            }

            // Clearing the text deletes the recipient, if the delete right allows it.
            if (m_txtEdit.Text == string.Empty)
            {
              DebugLog.WriteLine ("User deleted the entire address, delete the node");
              if (TryDeleteRecipient (m_lviEditItem.Tag as RMCRecipientNode))
                m_lvView.Items.RemoveAt (m_lviEditItem.Index);
              return;
            }

            // A valid address renames the recipient and keeps its BCC state; the row text changes
            // only if the update succeeds.
            if (EmailUtil.IsValidEmail (m_txtEdit.Text))
            {
              DebugLog.WriteLine ("User entered a valid email address");

              if (TryUpdateRecipient (m_lviEditItem.Tag as RMCRecipientNode, m_txtEdit.Text, m_lviEditItem.Checked))
              {
                m_lviEditItem.Text = m_txtEdit.Text;
                if (CertBundle.Exists (m_txtEdit.Text))
                  m_lviEditItem.ForeColor = Color.Blue;
                else
                  m_lviEditItem.ForeColor = SystemColors.WindowText;
              }
            }
            else
              if (CertAddressBook.IsValidNickName (m_txtEdit.Text))
              {
                DebugLog.WriteLine ("User entered a nickname");
                // A nickname is resolved to its address before the rename; a nickname with no
                // address leaves the recipient unchanged.
                string strEmail = CertAddressBook.NickNameToEmail (m_txtEdit.Text);
                if (null == strEmail)
                  return;
                if (TryUpdateRecipient (m_lviEditItem.Tag as RMCRecipientNode, strEmail, m_lviEditItem.Checked))
                {
                  m_lviEditItem.Text = strEmail;
                  m_lviEditItem.ForeColor = Color.Blue;
                }
              }
          }
        }
        #endregion
        #endregion

        #region MenuBar ToolStrip Event Methods
        private void m_msWizardMenuBar_ItemClicked (object sender, ToolStripItemClickedEventArgs e)
        {
        	m_tsToolBar_ItemClicked (sender, e);
        }
        #endregion

        #region Accessors

        /// <summary>
        /// These accessors expose the child controls to other code in the assembly, for example to
        /// place or adjust the pane's menus and toolbars.
        /// </summary>
        internal PaneLabel MenuBar
        {
          get { return m_msMenuBar; }
        }

        internal ContextMenuStrip Menu
        {
          get { return m_cmMenu; }
        }

        internal ToolStrip ToolBar
        {
          get { return m_tsToolBar; }
        }

        internal ListView View
        {
          get { return m_lvView; }
        }

        internal TextBox EditText
        {
          get { return m_txtEdit;	}
        }

        internal ToolStripMenuItem NewMember
        {
          get { return m_miNewMember; }
        }

        /// <summary>
        /// Returns m_miUpdateMember, the menu item that toggles BCC on the selection or starts a
        /// new BCC entry.
        /// </summary>
        internal ToolStripMenuItem NewBCCMember
        {
          get { return m_miUpdateMember; }
        }

        internal ToolStripMenuItem NewMemberFromAddressBook
        {
          get { return m_miNewMemberFromAddressBook; }
        }

        internal ToolStripMenuItem Copy
        {
          get { return m_miCopy; }
        }

        internal ToolStripMenuItem Paste
        {
          get { return m_miPaste; }
        }

        internal ToolStripMenuItem Delete
        {
          get { return m_miDelete; }
        }

        internal ToolStripMenuItem Rename
        {
          get { return m_miRename; }
        }

        internal ToolStripButton btnNewMember
        {
        	get { return m_tiNewMember; }
        }

        internal ToolStripButton btnNewBCCMember
        {
        	get { return m_tiNewBCCMember; }
        }

        internal ToolStripButton btnDeleteMember
        {
        	get { return m_tiDeleteMember; }
        }

        internal ToolStripButton btnNewMemberFromAddressBook
        {
        	get { return m_tiNewMemberFromAddressBook; }
        }
        #endregion

    } // class MembersPane
} // namespace TELVILIO.Taceo.Components.Editor.Components
