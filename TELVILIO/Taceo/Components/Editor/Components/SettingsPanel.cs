/*
 * Hosts the members, permissions and timeline panes under a title bar and binds all three to one
 * EditorCommand. Setting Command subscribes to the command's rights-group change event and runs
 * the handler at once, which builds or clears the EditorCommand. The ECommand setter then hands
 * that value to each pane, retitles the bar and enables the panel. The other properties pass
 * selection, scrolling, zoom and events through to the child panes.
 */
using System;
using System.Windows.Forms;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Controls;
using TELVILIO.Taceo.Core;

namespace TELVILIO.Taceo.Components.Editor.Components
{
	public partial class SettingsPanel : System.Windows.Forms.UserControl
	{
		private EditorCommand m_objECommand = null;
		private CryptoCommand m_objCommand = null;


		#region Properties
		/// <summary>
		/// With no bound command this falls back to the containing form, so it is null before the
		/// panel is placed in one.
		/// </summary>
		internal TELVILIO.Taceo.Taceo Taceo { get { return (this.ECommand != null && this.ECommand.Command != null) ? this.ECommand.Command.Taceo : (TELVILIO.Taceo.Taceo)this.TopLevelControl; } }

		internal EditorCommand ECommand
		{
			get { return m_objECommand; }
			set 
			{
				// The panel is disabled only when an existing command is replaced, and re-enabled
				// below only for a non-null value, so clearing a bound command leaves the panel
				// disabled.
				if (this.ECommand != null) this.Enabled = false;

				m_objECommand = value;
				// Each pane receives the new value, possibly null, before the title and enabled
				// state change.
				m_TimelinePane.pEditorCmd = this.ECommand;
				m_PermissionsPane.ECommand = this.ECommand;
				m_MembersPane.ECommand = this.ECommand;

				if (this.ECommand != null)
				{
					m_msMenuBar.LabelText = ZalraRio.Blather.String("SettingsControlTitle") + " " + this.ECommand.Name;
					this.Enabled = true;
				}
			}
		}

		/// <summary>
		/// The editor hands the panel its command; the panel then edits the command's selected
		/// rights group, in a new EditorCommand each time another group is selected.
		/// </summary>
		internal CryptoCommand Command
		{
			get { return m_objCommand; }
			set
			{
				// Detaching from the old command first stops its group changes from still
				// rebuilding this panel's EditorCommand.
				if (m_objCommand != null)
					m_objCommand.SelectedRightsGroupChanged -= new EventHandler(Command_OnSelectedRightsGroupChanged);
				m_objCommand = value;
				if (m_objCommand != null)
					m_objCommand.SelectedRightsGroupChanged += new EventHandler(Command_OnSelectedRightsGroupChanged);
				// Run directly so ECommand matches the new command's current selection
				// immediately; assigning null clears ECommand.
				Command_OnSelectedRightsGroupChanged(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// UpdateNodes runs after the index changes so the nodes follow the newly selected panel.
		/// </summary>
		internal int SelectedPermissionIndex
		{ get { return m_PermissionsPane.Panels.SelectedIndex; } set { m_PermissionsPane.Panels.SelectedIndex = value; this.m_PermissionsPane.UpdateNodes(); } }

		/// <summary>
		/// Offset takes a delta, so moving from offset 2.5 to 4.0 calls Offset(1.5).
		/// </summary>
		internal float TimeOffset { get { return m_TimelinePane.pZoomOffset; } set { m_TimelinePane.Offset(value - m_TimelinePane.pZoomOffset); } }
		internal float TimeZoom { get { return m_TimelinePane.pZoomFactor; } set { m_TimelinePane.Zoom(value); } }

		/// <summary>
		/// Handlers are stored on the pane's own event, not in this class.
		/// </summary>
		internal event EventHandler TimeChanged
		{add { m_TimelinePane.TimelineScrolled += value; }remove { m_TimelinePane.TimelineScrolled -= value; }}
		internal event EventHandler PermissionIndexChanged
		{add { m_PermissionsPane.Panels.SelectedIndexChanged += value; }remove { m_PermissionsPane.Panels.SelectedIndexChanged -= value; }}


		internal int OptimalMembersPaneWidth { get { return 150; } }
		internal int OptimalMembersPaneHeight { get { return 150; } }
		internal int OptimalPermissionsPaneWidth { get { return 150; } }
		internal int OptimalTimelinePaneHeight { get { return 100; } }


		internal TELVILIO.Taceo.Controls.PaneLabel MenuBar { get { return m_msMenuBar; } }
		internal MembersPane MembersPane { get { return m_MembersPane; } }
		internal PermissionsPane PermissionsPane { get { return m_PermissionsPane; } }
		internal TELVILIO.Taceo.Components.Editor.Controls.LODTimelinePanel TimelinePane { get { return m_TimelinePane; } }

		/// <summary>
		/// the splitter on the left side between members and permissions
		/// </summary>
		internal SplitContainer MembersSplitter { get { return m_scContainer2; } }
		/// <summary>
		/// the splitter on the bottom of the settings panel between the timeline and members/permissions panes
		/// </summary>
		internal SplitContainer TimelineSplitter { get { return m_scContainer1; } }
		#endregion

		public SettingsPanel()
		{
			InitializeComponent();
			InitializeResources();
			InitializeEvents();

			DoubleBuffered = true;
			// With the 380-pixel-high designer layout and 3-pixel splitter, the horizontal
			// splitter can sit between 150 and 277 (380 − 100 − 3).
			m_scContainer1.Panel1MinSize = OptimalMembersPaneHeight;
			m_scContainer1.Panel2MinSize = OptimalTimelinePaneHeight;
			m_scContainer2.Panel1MinSize = OptimalMembersPaneWidth;
			m_scContainer2.Panel2MinSize = OptimalPermissionsPaneWidth;
		}

		internal void InitializeCommands() { }
		private void InitializeResources() { }
		private void InitializeEvents() { }

		private void RefreshView() { }


		#region Events
		private void Command_OnSelectedRightsGroupChanged(object sender, EventArgs e)
		{
			// A new EditorCommand is built only when the selected group differs, so reselecting
			// the same group keeps the current one.
			if (Command == null || Command.IsClosed || Command.SelectedRightsGroup == null)
				ECommand = null;
			else if (ECommand == null || ECommand.RightsGroup != Command.SelectedRightsGroup)
				ECommand = new EditorCommand(Command, Command.SelectedRightsGroup);
		}
		private void Command_DropDownOpening(object sender, EventArgs e) { }
		private void Command_Click(object sender, EventArgs e) { }
		#endregion
	}
}
