/*
 * Hosts the groups, files, signatures and settings panes in three nested split containers. A
 * double-click on a pane's menu bar either shows that pane alone or brings back the layout from
 * before. Pane visibility lives in a bool array that holds a current and a restore slot per pane,
 * and RefreshPaneView turns that array into visible or collapsed splitter panels. When the user
 * drags or arrow-keys any of five splitters, the splitter distances are copied to the top-level
 * Taceo window. Assigning Command hands the same command object to all four panes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TELVILIO.Taceo.Helpers;
using TELVILIO.Taceo.Controls;
using TELVILIO.Taceo.Core;
using TELVILIO.Taceo.Components.Editor.Components;

namespace TELVILIO.Taceo.Components.Editor
{
	public class TaceoEditor : UserControl
	{
		#region Constants

		/// <summary>
		/// Indexes into m_bFlags. Each pane has a CURRENT slot (shown now) and a RESTORE slot (the
		/// state to go back to after leaving the single-pane view). MAX_FLAGS is the array length,
		/// so any new index must stay below it.
		/// </summary>
		internal const int MAXIMIZED		= 0;
		internal const int GROUPS_CURRENT	= 1;
		internal const int GROUPS_RESTORE	= 2;
		internal const int FILES_CURRENT	= 3;
		internal const int FILES_RESTORE	= 4;
		internal const int SIGNATURES_CURRENT	= 5;
		internal const int SIGNATURES_RESTORE	= 6;
		internal const int SETTINGS_CURRENT	= 7;
		internal const int SETTINGS_RESTORE	= 8;
		internal const int MAX_FLAGS		= 9;

		#endregion

		#region Attributes

		private bool[] m_bFlags									= new bool[MAX_FLAGS];
		/// <summary>
		/// Cleared only by an arrow key or a left-button drag on a splitter, and set again after
		/// every SplitterMoved. Moves caused by layout or window resizing therefore leave the saved
		/// distances unchanged.
		/// </summary>
		private bool m_bIgnoreSplitterMoving					= true;
		#endregion

		#region Controls

		/// <summary>
		/// Container1 splits the left column from the settings pane, container2 splits groups from
		/// container3, and container3 splits files from signatures.
		/// </summary>
		private System.Windows.Forms.SplitContainer m_scContainer1;
		private System.Windows.Forms.SplitContainer m_scContainer2;
		private System.Windows.Forms.SplitContainer m_scContainer3;

		private FilesPane m_FilesPane;
		private GroupsPane m_GroupsPane;
		private SignaturesPane m_SignaturesPane;
		private SettingsPanel m_SettingsPane;

		#endregion

		#region Objects

		private TELVILIO.Taceo.Core.CryptoCommand m_objCryptoCommand;

		#endregion

		#region Constructor & Destructor

		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_scContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_scContainer2 = new System.Windows.Forms.SplitContainer();
			this.m_GroupsPane = new TELVILIO.Taceo.Components.Editor.Components.GroupsPane();
			this.m_scContainer3 = new System.Windows.Forms.SplitContainer();
			this.m_FilesPane = new TELVILIO.Taceo.Components.Editor.Components.FilesPane();
			this.m_SignaturesPane = new TELVILIO.Taceo.Components.Editor.Components.SignaturesPane();
			this.m_SettingsPane = new TELVILIO.Taceo.Components.Editor.Components.SettingsPanel();
			this.m_scContainer1.Panel1.SuspendLayout();
			this.m_scContainer1.Panel2.SuspendLayout();
			this.m_scContainer1.SuspendLayout();
			this.m_scContainer2.Panel1.SuspendLayout();
			this.m_scContainer2.Panel2.SuspendLayout();
			this.m_scContainer2.SuspendLayout();
			this.m_scContainer3.Panel1.SuspendLayout();
			this.m_scContainer3.Panel2.SuspendLayout();
			this.m_scContainer3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_scContainer1
			// 
			this.m_scContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_scContainer1.Location = new System.Drawing.Point(0, 0);
			this.m_scContainer1.Name = "m_scContainer1";
			// 
			// m_scContainer1.Panel1
			// 
			this.m_scContainer1.Panel1.Controls.Add(this.m_scContainer2);
			// 
			// m_scContainer1.Panel2
			// 
			this.m_scContainer1.Panel2.Controls.Add(this.m_SettingsPane);
			this.m_scContainer1.Size = new System.Drawing.Size(640, 480);
			this.m_scContainer1.SplitterDistance = 213;
			this.m_scContainer1.TabIndex = 4;
			// 
			// m_scContainer2
			// 
			this.m_scContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_scContainer2.Location = new System.Drawing.Point(0, 0);
			this.m_scContainer2.Name = "m_scContainer2";
			this.m_scContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// m_scContainer2.Panel1
			// 
			this.m_scContainer2.Panel1.Controls.Add(this.m_GroupsPane);
			// 
			// m_scContainer2.Panel2
			// 
			this.m_scContainer2.Panel2.Controls.Add(this.m_scContainer3);
			this.m_scContainer2.Size = new System.Drawing.Size(213, 480);
			this.m_scContainer2.SplitterDistance = 185;
			this.m_scContainer2.TabIndex = 5;
			// 
			// m_GroupsPane
			// 
			this.m_GroupsPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_GroupsPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_GroupsPane.Enabled = false;
			this.m_GroupsPane.Location = new System.Drawing.Point(0, 0);
			this.m_GroupsPane.Margin = new System.Windows.Forms.Padding(0);
			this.m_GroupsPane.Name = "m_GroupsPane";
			this.m_GroupsPane.Size = new System.Drawing.Size(213, 185);
			this.m_GroupsPane.TabIndex = 0;
			// 
			// m_scContainer3
			// 
			this.m_scContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_scContainer3.Location = new System.Drawing.Point(0, 0);
			this.m_scContainer3.Name = "m_scContainer3";
			this.m_scContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// m_scContainer3.Panel1
			// 
			this.m_scContainer3.Panel1.Controls.Add(this.m_FilesPane);
			// 
			// m_scContainer3.Panel2
			// 
			this.m_scContainer3.Panel2.Controls.Add(this.m_SignaturesPane);
			this.m_scContainer3.Size = new System.Drawing.Size(213, 291);
			this.m_scContainer3.SplitterDistance = 126;
			this.m_scContainer3.TabIndex = 6;
			// 
			// m_FilesPane
			// 
			this.m_FilesPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_FilesPane.Command = null;
			this.m_FilesPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_FilesPane.Enabled = false;
			this.m_FilesPane.Location = new System.Drawing.Point(0, 0);
			this.m_FilesPane.Margin = new System.Windows.Forms.Padding(0);
			this.m_FilesPane.Name = "m_FilesPane";
			this.m_FilesPane.Size = new System.Drawing.Size(213, 126);
			this.m_FilesPane.TabIndex = 1;
			// 
			// m_SignaturesPane
			// 
			this.m_SignaturesPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_SignaturesPane.Command = null;
			this.m_SignaturesPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SignaturesPane.Enabled = false;
			this.m_SignaturesPane.Location = new System.Drawing.Point(0, 0);
			this.m_SignaturesPane.Margin = new System.Windows.Forms.Padding(0);
			this.m_SignaturesPane.Name = "m_SignaturesPane";
			this.m_SignaturesPane.Size = new System.Drawing.Size(213, 161);
			this.m_SignaturesPane.TabIndex = 2;
			// 
			// m_SettingsPane
			// 
			this.m_SettingsPane.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.m_SettingsPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_SettingsPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_SettingsPane.Enabled = false;
			this.m_SettingsPane.Location = new System.Drawing.Point(0, 0);
			this.m_SettingsPane.Margin = new System.Windows.Forms.Padding(0);
			this.m_SettingsPane.Name = "m_SettingsPane";
			this.m_SettingsPane.Size = new System.Drawing.Size(423, 480);
			this.m_SettingsPane.TabIndex = 3;
			// 
			// TaceoEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_scContainer1);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "TaceoEditor";
			this.Size = new System.Drawing.Size(640, 480);
			this.m_scContainer1.Panel1.ResumeLayout(false);
			this.m_scContainer1.Panel2.ResumeLayout(false);
			this.m_scContainer1.ResumeLayout(false);
			this.m_scContainer2.Panel1.ResumeLayout(false);
			this.m_scContainer2.Panel2.ResumeLayout(false);
			this.m_scContainer2.ResumeLayout(false);
			this.m_scContainer3.Panel1.ResumeLayout(false);
			this.m_scContainer3.Panel2.ResumeLayout(false);
			this.m_scContainer3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public TaceoEditor()
		{
			InitializeComponent();
			
			InitializeResources();
			InitializeEvents();

			// Set the Minimum Pane Sizes
			m_scContainer1.Panel1MinSize				= OptimalGroupsPaneWidth;
			m_scContainer1.Panel2MinSize				= OptimalSettingsPaneWidth;
			m_scContainer2.Panel1MinSize				= OptimalGroupsPaneHeight;
			// This panel holds container3, so its minimum covers both of its panes plus 20 extra
			// pixels; with the defaults that is 100 + 100 + 20 = 220.
			m_scContainer2.Panel2MinSize				= OptimalFilesPaneHeight + OptimalSignaturesPaneHeight + 20;
			m_scContainer3.Panel1MinSize				= OptimalFilesPaneHeight;
			m_scContainer3.Panel2MinSize				= OptimalSignaturesPaneHeight;

			// Starts with every pane shown and not maximized, with restore slots matching the
			// current ones.
			m_bFlags[MAXIMIZED]		= false;
			m_bFlags[GROUPS_CURRENT]	= true;
			m_bFlags[GROUPS_RESTORE]= true;
			m_bFlags[FILES_CURRENT]	= true;
			m_bFlags[FILES_RESTORE]	= true;
			m_bFlags[SIGNATURES_CURRENT]=true;
			m_bFlags[SIGNATURES_RESTORE]=true;
			m_bFlags[SETTINGS_CURRENT]	= true;
			m_bFlags[SETTINGS_RESTORE]	= true;


			// All five splitters, including the two inside the settings pane, share the same three
			// handlers.
			GroupsSplitter.SplitterMoved		+= new SplitterEventHandler(Editor_SplitterMoved);
			GroupsSplitter.SplitterMoving		+= new SplitterCancelEventHandler(Editor_SplitterMoving);
			GroupsSplitter.KeyDown				+= new KeyEventHandler(Editor_SplitterKeyDown);
			MembersSplitter.SplitterMoved		+= new SplitterEventHandler(Editor_SplitterMoved);
			MembersSplitter.SplitterMoving		+= new SplitterCancelEventHandler(Editor_SplitterMoving);
			MembersSplitter.KeyDown				+= new KeyEventHandler(Editor_SplitterKeyDown);
			TimelineSplitter.SplitterMoved		+= new SplitterEventHandler(Editor_SplitterMoved);
			TimelineSplitter.SplitterMoving		+= new SplitterCancelEventHandler(Editor_SplitterMoving);
			TimelineSplitter.KeyDown			+= new KeyEventHandler(Editor_SplitterKeyDown);
			FilesSplitter.SplitterMoved			+= new SplitterEventHandler(Editor_SplitterMoved);
			FilesSplitter.SplitterMoving		+= new SplitterCancelEventHandler(Editor_SplitterMoving);
			FilesSplitter.KeyDown				+= new KeyEventHandler(Editor_SplitterKeyDown);
			SignaturesSplitter.SplitterMoved	+= new SplitterEventHandler(Editor_SplitterMoved);
			SignaturesSplitter.SplitterMoving	+= new SplitterCancelEventHandler(Editor_SplitterMoving);
			SignaturesSplitter.KeyDown			+= new KeyEventHandler(Editor_SplitterKeyDown);

		}
		#endregion
		
		#region Event Handlers

		private void Editor_SplitterKeyDown(object sender, KeyEventArgs e)
		{
			// Only arrow keys count as a user move; other keys leave the flag set.
			if (e.KeyCode.Equals(Keys.Down) || e.KeyCode.Equals(Keys.Up) ||
				e.KeyCode.Equals(Keys.Left) || e.KeyCode.Equals(Keys.Right))
				m_bIgnoreSplitterMoving = false;
		}
		private void Editor_SplitterMoving(object sender, SplitterCancelEventArgs e)
		{
			// Control.MouseButtons reads the button state at the moment of the event, so only a
			// left-button drag marks the move as the user's.
			if (Control.MouseButtons.Equals(MouseButtons.Left))
				m_bIgnoreSplitterMoving = false;
		}
		/// <summary>
		/// Copies all five distances together, not just the one from the sender, and only when a
		/// key or mouse action armed the flag.
		/// </summary>
		private void Editor_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Do Not Save Changes if Main Window is Maximized or Minimized
			if (this.Taceo == null || this.Taceo.IgnoreResizeEvents)
				return;

			if (!m_bIgnoreSplitterMoving)
			{
				this.Taceo.m_nGroupsSplitterDistance		= GroupsSplitter.SplitterDistance;
				this.Taceo.m_nMembersSplitterDistance		= MembersSplitter.SplitterDistance;
				// Stored as the distance from the bottom edge, which keeps the lower panel's size:
				// a height of 300 with a distance of 220 stores 80.
				this.Taceo.m_nTimelineSplitterDistance		= TimelineSplitter.Height - TimelineSplitter.SplitterDistance;
				this.Taceo.m_nFilesSplitterDistance			= FilesSplitter.SplitterDistance;
				this.Taceo.m_nSignaturesSplitterDistance	= SignaturesSplitter.SplitterDistance;
			}

			// Re-armed on every move, whether or not anything was saved, so the next move has to
			// be armed again.
			m_bIgnoreSplitterMoving						= true;
		}

		#endregion

		#region Initialization

		internal void InitializeCommands()
		{
			GroupsPane.InitializeCommands();
			FilesPane.InitializeCommands();
			SignaturesPane.InitializeCommands();
			SettingsPane.InitializeCommands();
		}
		/// <summary>
		/// Currently only initializes the panes' commands.
		/// </summary>
		internal void InitializeView()
		{
			InitializeCommands();
		}
		/// <summary>
		/// Has no body, so setting Command only forwards it to the panes.
		/// </summary>
		internal void RefreshView()
		{
		}
		
		private void InitializeResources()
		{
		}
		/// <summary>
		/// Only these three menu bars are wired here, although Pane_DoubleClick also accepts
		/// SettingsPanel and TabControl senders.
		/// </summary>
		private void InitializeEvents()
		{
			// Pane Double Click Event
			GroupsPane.MenuBar.DoubleClick			+= new EventHandler(Pane_DoubleClick);
			FilesPane.MenuBar.DoubleClick			+= new EventHandler(Pane_DoubleClick);
			SignaturesPane.MenuBar.DoubleClick		+= new EventHandler(Pane_DoubleClick);
		}

		/// <summary>
		/// Example with only files current: GroupsSplitter shows Panel1 and collapses the settings
		/// panel, FilesSplitter collapses groups, and SignaturesSplitter collapses signatures, so
		/// the files pane fills the control. With all four flags false, GroupsSplitter is hidden
		/// and the control shows nothing.
		/// </summary>
		internal void RefreshPaneView()
		{
			this.SuspendLayout();

			// Setup Panel Visibility
			GroupsSplitter.Visible					= m_bFlags[GROUPS_CURRENT] || m_bFlags[FILES_CURRENT] || m_bFlags[SIGNATURES_CURRENT] || m_bFlags[SETTINGS_CURRENT];
			// Setup Panel Visibility
			if (GroupsSplitter.Visible)
			{
				GroupsSplitter.Panel1Collapsed		= !m_bFlags[GROUPS_CURRENT] && !m_bFlags[FILES_CURRENT] && !m_bFlags[SIGNATURES_CURRENT];
				// SettingsPaneVisible reads the same SETTINGS_CURRENT flag.
				GroupsSplitter.Panel2Collapsed		= !SettingsPaneVisible;
			}

			FilesSplitter.Visible					= m_bFlags[GROUPS_CURRENT] || m_bFlags[FILES_CURRENT] || m_bFlags[SIGNATURES_CURRENT];
			// Setup Panel Visibility
			if (FilesSplitter.Visible)
			{
				FilesSplitter.Panel1Collapsed		= !m_bFlags[GROUPS_CURRENT];
				FilesSplitter.Panel2Collapsed		= !m_bFlags[FILES_CURRENT] && !m_bFlags[SIGNATURES_CURRENT];
			}

			SignaturesSplitter.Visible				= m_bFlags[FILES_CURRENT] || m_bFlags[SIGNATURES_CURRENT];
			// Setup Panel Visibility
			if (SignaturesSplitter.Visible)
			{
				SignaturesSplitter.Panel1Collapsed	= !m_bFlags[FILES_CURRENT];
				SignaturesSplitter.Panel2Collapsed	= !m_bFlags[SIGNATURES_CURRENT];
			}

			// Suspend and resume batch the collapse changes into a single layout pass.
			this.ResumeLayout();
			this.PerformLayout();
		}

		#endregion

		#region Event Handlers

		internal void Pane_DoubleClick(Object sender, EventArgs e)
		{
			Control _objPane				= null;
			// Get Pane Associated With Click Event
			if (sender is SettingsPanel)
				_objPane					= m_SettingsPane;
			else if (sender is TabControl)
				_objPane					= m_SettingsPane;
			else 
			{
				// Any other sender is cast to PaneLabel, and the pane is taken to be its parent; a
				// sender of another type throws InvalidCastException.
				_objPane					= ((PaneLabel)sender).Parent;
				if (_objPane is SettingsPanel)
					_objPane				= m_SettingsPane;
			}

			if (_objPane == null)
				return;

			// A second double-click copies the saved restore slots back. The first one saves the
			// current slots and leaves only the clicked pane's flag set.
			if (m_bFlags[MAXIMIZED])
			{
				m_bFlags[GROUPS_CURRENT]	= m_bFlags[GROUPS_RESTORE];
				m_bFlags[FILES_CURRENT]		= m_bFlags[FILES_RESTORE];
				m_bFlags[SIGNATURES_CURRENT]= m_bFlags[SIGNATURES_RESTORE];
				m_bFlags[SETTINGS_CURRENT]	= m_bFlags[SETTINGS_RESTORE];
			}
			else
			{
				m_bFlags[GROUPS_RESTORE]	= m_bFlags[GROUPS_CURRENT];
				m_bFlags[FILES_RESTORE]		= m_bFlags[FILES_CURRENT];
				m_bFlags[SIGNATURES_RESTORE]= m_bFlags[SIGNATURES_CURRENT];
				m_bFlags[SETTINGS_RESTORE]	= m_bFlags[SETTINGS_CURRENT];

				m_bFlags[GROUPS_CURRENT]	= (_objPane is GroupsPane);
				m_bFlags[FILES_CURRENT]		= (_objPane is FilesPane);
				m_bFlags[SIGNATURES_CURRENT]= (_objPane is SignaturesPane);
				m_bFlags[SETTINGS_CURRENT]	= (_objPane is SettingsPanel);
			}
			RefreshPaneView();
			// Toggled after the refresh, so the next double-click takes the other branch.
			m_bFlags[MAXIMIZED]			= !m_bFlags[MAXIMIZED];
			// Lets the top-level window update its command bars to the new pane flags.
			this.Taceo.RefreshCommandBars();
		}
		#endregion

		#region Properties

		internal Taceo Taceo
		{
			// Null before the control has a parent, which SplitterMoved checks for. The cast
			// throws if the top-level control is not a Taceo.
			get { return (Taceo)this.TopLevelControl; }
		}

		/// <summary>
		/// The setter stores the value first, because the panes are fed through the getter.
		/// </summary>
		internal TELVILIO.Taceo.Core.CryptoCommand Command
		{
			get { return m_objCryptoCommand; }
			set 
			{
				m_objCryptoCommand			= value;

				GroupsPane.Command			= Command;
				FilesPane.Command			= Command;
				SignaturesPane.Command		= Command;
				SettingsPane.Command		= Command;

				this.RefreshView();
			}
		}

		internal FilesPane FilesPane { get { return m_FilesPane; } }
		internal GroupsPane GroupsPane { get { return m_GroupsPane; } }
		internal SignaturesPane SignaturesPane{ get { return m_SignaturesPane; } }
		internal SettingsPanel SettingsPane { get { return m_SettingsPane; } }

		internal SplitContainer GroupsSplitter { get { return m_scContainer1; } }
		/// <summary>
		/// These two splitters belong to the settings pane and are not created by this control.
		/// </summary>
		internal SplitContainer MembersSplitter { get { return m_SettingsPane.MembersSplitter; } }
		internal SplitContainer TimelineSplitter { get { return m_SettingsPane.TimelineSplitter; } }
		internal SplitContainer FilesSplitter { get { return m_scContainer2; } }
		internal SplitContainer SignaturesSplitter { get { return m_scContainer3; } }

		internal bool GroupsPaneVisible
		{
			get { return m_bFlags[GROUPS_CURRENT]; }
			set 
			{
				m_bFlags[GROUPS_CURRENT]	= value;
				RefreshPaneView();
			}
		}

		internal bool FilesPaneVisible
		{
			get { return m_bFlags[FILES_CURRENT]; }
			set 
			{
				m_bFlags[FILES_CURRENT]		= value;
				RefreshPaneView();
			}
		}

		internal bool SignaturesPaneVisible
		{
			get { return m_bFlags[SIGNATURES_CURRENT]; }
			set 
			{
				m_bFlags[SIGNATURES_CURRENT]= value;
				RefreshPaneView();
			}
		}

		internal bool SettingsPaneVisible
		{
			get { return m_bFlags[SETTINGS_CURRENT]; }
			set 
			{
				m_bFlags[SETTINGS_CURRENT]	= value;
				RefreshPaneView();
			}
		}

		/// <summary>
		/// Falls back to 320 when the settings pane does not exist; otherwise it is the members and
		/// permissions widths plus 20.
		/// </summary>
		internal int OptimalSettingsPaneWidth
		{
			get
			{
				if (SettingsPane != null)
					return OptimalMembersPaneWidth + OptimalPermissionsPaneWidth + 20;

				return 320;
			}
		}
		/// <summary>
		/// Delegates with no null check, unlike OptimalSettingsPaneWidth.
		/// </summary>
		internal int OptimalPermissionsPaneWidth
		{
			get
			{
				return SettingsPane.OptimalPermissionsPaneWidth;
			}
		}
		internal int OptimalMembersPaneWidth
		{
			get
			{
				return SettingsPane.OptimalMembersPaneWidth;
			}
		}
		internal int OptimalTimelinePaneHeight
		{
			get
			{
				return SettingsPane.OptimalTimelinePaneHeight;
			}
		}
		internal int OptimalGroupsPaneWidth
		{
			get 
			{
				return 150;
			}
		}
		internal int OptimalGroupsPaneHeight
		{
			get 
			{
				return 100;
			}
		}
		internal int OptimalFilesPaneHeight
		{
			get 
			{
				return 100;
			}
		}
		internal int OptimalSignaturesPaneHeight
		{
			get 
			{
				return 100;
			}
		}


		/// <summary>
		/// Returns the live array, so writes through it change state without calling
		/// RefreshPaneView.
		/// </summary>
		internal bool[] Flags
		{
			get { return m_bFlags; }
		}
		#endregion
	}

}
