/*
 * Shows the editor's rights settings as one tab per rights compositor. Each tab holds a grid: a
 * "Set All" row first, then one row per element that may be seen, with one column per rights
 * field. Assigning ECommand subscribes to the command's events. A container change rebuilds the
 * tabs. Node, timeline and tab changes refresh only the selected tab's title, grid data and cell
 * locks. Grid edits pass through DataTable_ColumnChanging into the compositor, which decides the
 * value that is kept. m_bAbort stops the pane's own cell writes from being fed back into the
 * compositor.
 */
namespace TELVILIO.Taceo.Components.Editor.Components
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using ZalraRio;

    using TELVILIO.Taceo.Core;

    using TELVILIO.Taceo.Components.Editor.Controls;

    using TELVILIO.Taceo.Controls;

    /// <summary>
    /// Provides user interface for managing environmental permissions.
    /// </summary>
    public class PermissionsPane : UserControl
    {
        #region Fields
        /// <summary>
        /// Provides command interface to control the appearance and behavior of the control.
        /// </summary>
        private EditorCommand           m_objECommand;          // Used for transmission of user commands to the Editor.

        /// <summary>
        /// True while the pane writes grid cells itself (in UpdateTab and inside
        /// DataTable_ColumnChanging), so DataTable_ColumnChanging ignores those writes and does not
        /// pass them back to the compositor.
        /// </summary>
        private bool                    m_bAbort;

        private IContainer              components;
        private TabControl              m_tcPanels;
        private ToolTip                 m_ttToolTip;
        private ImageList               m_lstImages;
        private ToolStrip               m_tsToolBar;
        private PaneLabel               m_msMenuBar;
        #endregion //Fields

        #region Properties
        /// <summary>
        /// Resolves the application object through the attached command when there is one;
        /// otherwise it casts the top-level control, which yields null before the pane is parented.
        /// </summary>
        internal Taceo Taceo
        {
            get
            {
                if (ECommand != null && ECommand.Command != null)
                    return ECommand.Command.Taceo;
                else
                    return (Taceo)this.TopLevelControl;
            }
        }

        /// <summary>
        /// Gets or sets control interface of the control.
        /// </summary>
        public TELVILIO.Taceo.Core.EditorCommand ECommand
        {
            get
            {
                return m_objECommand;
            }
            // Detaches every handler from the previous command before swapping, so a replaced
            // command can no longer drive this pane. The pane stays disabled while no command is
            // attached.
            set
            {
                if (m_objECommand != null)
                {
                    m_objECommand.ContainerUpdated -= Command_OnContainerUpdated;
                    m_objECommand.NodesUpdated -= Command_OnNodesUpdated;
                    m_objECommand.SelectedTimelineChanged -= Command_OnSelectedTimelineChanged;
                    m_objECommand.TimelineUpdated -= Command_OnTimelineUpdated;
                    m_objECommand.SelectedRightsGroupChanged -= Command_OnSelectedRightsGroupChanged;
                    m_objECommand.ReadOnlyChanged -= Command_OnReadOnlyChanged;
                    this.Enabled = false;
                }
                m_objECommand = value;
                if (m_objECommand != null)
                {
                    m_objECommand.ContainerUpdated += Command_OnContainerUpdated;
                    m_objECommand.NodesUpdated += Command_OnNodesUpdated;
                    m_objECommand.SelectedTimelineChanged += Command_OnSelectedTimelineChanged;
                    m_objECommand.TimelineUpdated += Command_OnTimelineUpdated;
                    m_objECommand.SelectedRightsGroupChanged += Command_OnSelectedRightsGroupChanged;
                    m_objECommand.ReadOnlyChanged += Command_OnReadOnlyChanged;
                    this.Enabled = true;
                }
                // Runs a full container refresh with OTHER so the tabs are rebuilt for the new
                // command. When the value is null the handler returns at once, and the old tabs
                // stay visible but the pane is disabled.
                Command_OnContainerUpdated(null, new ContainerChangeArgs(ContainerChanges.OTHER));
            }
        }
        #endregion //Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the PermissionsPane class.
        /// </summary>
        public PermissionsPane()
        {
            // Load auto-generated user interface data.
            this.InitializeComponent();
            // Reduces flicker while the grids are rebuilt on each refresh.
            this.DoubleBuffered = true;
            return;
        }
        #endregion //Constructors

        #region Methods
        /// <summary>
        /// Asks the container's author permissions whether the element's VISIBLE field is true. It
        /// returns false while no container is loaded. UpdateData uses it to leave out rows for
        /// hidden elements.
        /// </summary>
        protected bool CanSeeElement(RMCElement element)
        {
            if (ECommand == null || ECommand.Command == null || ECommand.Command.Container == null)
                return false;

            return ECommand.Command.Container.pAuthor.IsPermitted(element, RightsFieldID.VISIBLE, (object)true, true);
        }

        /// <summary>
        /// Pushes a changed grid value into the rights compositor of the selected tab
        /// and refreshes the affected cells from the compositor.
        /// </summary>
        private void DataTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // Row 0 is the "Set All" row. An edit there sets the column-wide value, then rereads
            // every element row from the compositor. An edit to an element row is stored only if
            // the compositor calls it legal. In both cases the proposed value is replaced with
            // what the compositor now holds, so an illegal edit snaps back.
            DataTable table = sender as DataTable;
            if (m_bAbort || table == null)
                return;

            object oValue;
            RightsCompositor.Column pColumn;
            RightsCompositor.Row pRow;
            // Assumes the edited table belongs to the selected tab, since only that tab's grid is
            // on screen.
            RightsTab tab = (RightsTab)m_tcPanels.SelectedTab;

            // Set before writing other cells, because those writes raise ColumnChanging again and
            // must be ignored.
            m_bAbort = true;
            // Re-entering an unchanged value does nothing and does not mark the container dirty.
            if (!e.Row[e.Column].Equals(e.ProposedValue))
            {
                if (table.Rows[0] == e.Row)
                {
                    pColumn = tab.Columns[e.Column] as RightsCompositor.Column;
                    tab.Compositor.SetFieldValue(pColumn, e.ProposedValue);
                    oValue = tab.Compositor.GetFieldValue(pColumn);
                    // The compositor returns null for no value. The grid gets DBNull instead, so
                    // the cell shows empty.
                    e.ProposedValue = (oValue != null) ? oValue : DBNull.Value;

                    foreach (DataRow pRecord in table.Rows)
                    {
                        if (pRecord != table.Rows[0])
                        {
                            pRow = tab.Rows[pRecord] as RightsCompositor.Row;
                            oValue = tab.Compositor.GetFieldValue(pRow, pColumn);
                            pRecord[e.Column] = oValue != null ? oValue : DBNull.Value;
                        }
                    }
                }
                else
                {
                    pColumn = tab.Columns[e.Column] as RightsCompositor.Column;
                    pRow = tab.Rows[e.Row] as RightsCompositor.Row;

                    if (tab.Compositor.IsLegalFieldValue(pRow, pColumn, e.ProposedValue))
                        tab.Compositor.SetFieldValue(pRow, pColumn, e.ProposedValue);

                    oValue = tab.Compositor.GetFieldValue(pRow, pColumn);
                    e.ProposedValue = (oValue != null) ? oValue : DBNull.Value;

                    oValue = tab.Compositor.GetFieldValue(pColumn);
                    // The column-wide value can change when a single element changes, so the "Set
                    // All" cell is rewritten from the compositor.
                    table.Rows[0][e.Column] = (oValue != null) ? oValue : DBNull.Value;
                }
                // Marks the container modified only after a real change was pushed.
                ECommand.Command.DirtyContainer();
            }
            m_bAbort = false;
        }

        /// <summary>
        /// Builds the title text for the timeline period that contains the selected time span.
        /// Marker times are offsets from ECommand.TimeCreated. For example, with the current marker
        /// at 2 hours and the next at 5 hours, the text spans creation time plus 2h to creation
        /// time plus 5h. With no current marker it returns an empty string.
        /// </summary>
        protected string GetPeriodString()
        {
            RightsTimeline.TimeMarker pCurrent = ECommand.RightsGroup.pRightsTimeline.FindCurrentTimeMarker(ECommand.SelectedTimeSpan);
            if (pCurrent == null)
                return "";
            RightsTimeline.TimeMarker pNext = pCurrent.pNextMarker;
            DateTime startDate = ECommand.TimeCreated + pCurrent.pTime;
            // DateTime.MaxValue marks an open-ended period that has no following marker; it is
            // shown as the localized infinity text.
            DateTime endDate = (pNext != null) ? ECommand.TimeCreated + pNext.pTime : DateTime.MaxValue;
            string sDateRange = startDate.ToShortDateString() + " " + startDate.ToShortTimeString() + " " + ZalraRio.Blather.String("PermissionsControlTo") + " ";

            if (endDate != DateTime.MaxValue)
                sDateRange += endDate.ToShortDateString() + " " + endDate.ToShortTimeString();
            else
                sDateRange += ZalraRio.Blather.String("PermissionsControlInfinity");

            return sDateRange;
        }

        /// <summary>
        /// At a zero selected time span it skips the timeline's first marker and returns the one
        /// after it. Otherwise it returns the marker current at that span. The result is null when
        /// there is no such marker.
        /// </summary>
        private RightsTimeline.TimeMarker GetFirstTimeMarker(TimeSpan tsSelected)
        {
            RightsTimeline.TimeMarker pStart = null;
            if (TimeSpan.Zero == tsSelected)
            {
                RightsTimeline.TimeMarker pStart1 = ECommand.RightsGroup.pRightsTimeline.GetFirstTimeMarker();
                pStart = pStart1.pNextMarker;
            }
            else
                pStart = ECommand.RightsGroup.pRightsTimeline.FindCurrentTimeMarker(tsSelected);

            return pStart;
        }

        /// <summary>
        /// Returns the start date and time of the selected period, with a trailing space, or an
        /// empty string when no marker is found.
        /// </summary>
        public string GetPeriodStartString()
        {
            string sPeriodStart = "";
            RightsTimeline.TimeMarker marker = GetFirstTimeMarker(ECommand.SelectedTimeSpan);
            if (marker == null)
                return "";

            // A marker named "No Rights" is replaced by the marker current at the selected time
            // span.
            if (marker.pName.Equals("No Rights")) 
            {        
                marker = ECommand.RightsGroup.pRightsTimeline.FindCurrentTimeMarker(ECommand.SelectedTimeSpan);
                if (marker == null)
                    return "";
            }

            DateTime pStart = ECommand.TimeCreated + marker.pTime;

            sPeriodStart = pStart.ToShortDateString() + " " + pStart.ToShortTimeString() + " ";

            return sPeriodStart;
        }

        /// <summary>
        /// Returns the end date and time of the selected period, using the same marker choice as
        /// GetPeriodStartString. It returns the localized infinity text when the marker has no
        /// successor.
        /// </summary>
        public string GetPeriodEndString()
        {
            string sPeriodEnd = "";
            RightsTimeline.TimeMarker marker = GetFirstTimeMarker(ECommand.SelectedTimeSpan);
            if (marker == null)
                return "";

            if(marker.pName.Equals("No Rights"))
            {
                 marker = ECommand.RightsGroup.pRightsTimeline.FindCurrentTimeMarker(ECommand.SelectedTimeSpan);
                 if (marker == null)
                        return ""; 
            }
          
            RightsTimeline.TimeMarker pNext = (marker).pNextMarker;
            DateTime pEnd = (pNext != null) ? ECommand.TimeCreated + pNext.pTime : DateTime.MaxValue;

            if (pEnd != DateTime.MaxValue)
                sPeriodEnd = pEnd.ToShortDateString() + " " + pEnd.ToShortTimeString();
            else
                sPeriodEnd = ZalraRio.Blather.String("PermissionsControlInfinity");

            return sPeriodEnd;
        }

        /// <summary>
        /// Shrinks the grid to 32 pixels less than the tab in each direction, then rebuilds the
        /// data and then the locks. Locks must come second because UpdateLocks reads the table that
        /// UpdateData installs.
        /// </summary>
        protected void UpdateTab(RightsTab rt1)
        {
            m_bAbort = true;
            Size size1 = rt1.Size;
            Size size2 = new Size(size1.Width - 32, rt1.Size.Height - 32);
            if (rt1.FreezePane.Size != size2)
                rt1.FreezePane.Size = size2;
            UpdateData(rt1);
            UpdateLocks(rt1);
            m_bAbort = false;
            return;
        }

        /// <summary>
        /// Replaces the tab's grid table with a fresh one built from the compositor. rt1.Columns
        /// maps each DataColumn to its compositor column, and rt1.Rows maps each DataRow to its
        /// compositor row. The edit handler and UpdateLocks use those maps to turn grid cells back
        /// into compositor fields.
        /// </summary>
        protected void UpdateData(RightsTab rt1)
        {
            RightsCompositor pCompositor = rt1.Compositor;
            DataTable pTable = rt1.FreezePane.DataSource as DataTable;
            // Detaches the handler from the old table so that edits to a discarded table no longer
            // reach the compositor.
            if (pTable != null)
                pTable.ColumnChanging -= DataTable_ColumnChanging;

            DataTable pTableType = new DataTable(ZalraRio.LabelMoTron.GetLabel(pCompositor.pRightsSchemaID));
            pTableType.Columns.Add("Name", typeof(string));
            // Columns follow the schema's field order. GetValues reads the same order, so row
            // arrays line up with columns.
            object[] aFields = ZalraRio.LabelMoTron.GetFields(pCompositor.pRightsSchemaID);
            for (int i = 0; i < aFields.Length; i++)
            {
                RightsCompositor.Column pColumn = pCompositor.GetColumn((RightsFieldID)aFields[i]);
                TypeCode eType = RightsFieldMgr.pSingle.GetFieldType(pColumn.mFieldID);
                string sColumnName = ZalraRio.LabelMoTron.GetLabel(pColumn.mFieldID);
                Type pCSType = null;

                // Only Boolean, Int32 and String field types map to a column type here.
                switch (eType)
                {
                    case TypeCode.Boolean: pCSType = typeof(bool); break;
                    case TypeCode.Int32: pCSType = typeof(int); break;
                    case TypeCode.String: pCSType = typeof(string); break;
                }

                DataColumn pDataColumn = pTableType.Columns.Add(sColumnName, pCSType);
                rt1.Columns[pDataColumn] = pColumn;
            }

            // The "Set All" row is added only when the compositor has rows. If it has rows but
            // none is visible, it appears alone.
            if (pCompositor.pRows.Count > 0)
            {
                pTableType.Rows.Add(GetValues(pCompositor, null));
            }

            foreach (RightsCompositor.Row pRow in pCompositor.pRows.Values)
                if (CanSeeElement(pRow.mElement))
                {
                    DataRow row = pTableType.Rows.Add(GetValues(pCompositor, pRow));
                    rt1.Rows[row] = pRow;
                }

            // Attached only after the table is filled, and before it becomes the grid's data
            // source.
            pTableType.ColumnChanging += new DataColumnChangeEventHandler(this.DataTable_ColumnChanging);
            rt1.FreezePane.DataSource = pTableType;
            return;
        }

        /// <summary>
        /// Copies lock states into the grid by column and row index, skipping the Name column at
        /// index 0. Row 0 takes the column's own lock flag. Element rows ask the compositor per
        /// cell. The indexes match because rows and columns are read in the order UpdateData added
        /// them.
        /// </summary>
        protected void UpdateLocks(RightsTab rt1)
        {
            DataTable pTable = rt1.FreezePane.DataSource as DataTable;

            for (int col = 1; col < pTable.Columns.Count; col++)
            {
                RightsCompositor.Column pColumn = rt1.Columns[pTable.Columns[col]] as RightsCompositor.Column;
                if (pTable.Rows.Count > 0)
                    rt1.FreezePane.IsLocked(col, 0, pColumn.mIsLocked);
                for (int row = 1; row < pTable.Rows.Count; row++)
                {
                    RightsCompositor.Row pRow = rt1.Rows[pTable.Rows[row]] as RightsCompositor.Row;
                    rt1.FreezePane.IsLocked(col, row, rt1.Compositor.IsFieldLocked(pRow, pColumn));
                }
            }
            return;
        }

        /// <summary>
        /// Builds one grid row: the name first ("Set All" when r is null), then each field value in
        /// schema order. A null value becomes false here, unlike the edit handler, which uses
        /// DBNull. For example, two fields valued null and true give [name, false, true].
        /// </summary>
        protected object[] GetValues(RightsCompositor rc, RightsCompositor.Row r)
        {
            ArrayList pList = new ArrayList();
            if (r == null)
                pList.Add("Set All");
            else
                pList.Add(r.mElement.pName);

            object[] aFields = ZalraRio.LabelMoTron.GetFields(rc.pRightsSchemaID);
            for (int i = 0; i < aFields.Length; i++)
            {
                RightsCompositor.Column pColumn = rc.GetColumn((RightsFieldID)aFields[i]);
                if (r == null)
                {
                    object pValue = rc.GetFieldValue(pColumn);

                    if (pValue == null)
                        pValue = false;

                    pList.Add(pValue);
                }
                else
                {
                    object pValue = rc.GetFieldValue(r, pColumn);
                    if (pValue == null)
                        pValue = false;

                    pList.Add(pValue);
                }
            }
            return pList.ToArray();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Lets other editor code force the same refresh as a nodes-updated event, but only while a
        /// command is attached.
        /// </summary>
        internal void UpdateNodes()
        {
            if (ECommand != null)
                Command_OnNodesUpdated(null, EventArgs.Empty);
        }

        /// <summary>
        /// Copies the command's read-only flag to every tab, not only the selected one.
        /// </summary>
        private void Command_OnReadOnlyChanged(object sender, EventArgs e)
        {
            foreach (RightsTab tab in m_tcPanels.TabPages)
                tab.ReadOnly = ECommand.ReadOnly;
        }

        /// <summary>
        /// A rights-group change refreshes only the lock states of the selected tab and leaves its
        /// data as it is.
        /// </summary>
        private void Command_OnSelectedRightsGroupChanged(object sender, EventArgs e)
        {
            RightsTab pTab = this.m_tcPanels.SelectedTab as RightsTab;
            if (pTab == null)
                return;
            this.UpdateLocks(pTab);

        }

        /// <summary>
        /// Handled as a full refresh of the selected tab.
        /// </summary>
        private void Command_OnSelectedTimelineChanged(object sender, EventArgs e)
        {
            this.Command_OnNodesUpdated(sender, e);
        }

        /// <summary>
        /// Handled as a full refresh of the selected tab.
        /// </summary>
        private void Command_OnTimelineUpdated(object sender, EventArgs e)
        {
            this.Command_OnNodesUpdated(sender, e);
        }

        /// <summary>
        /// Refreshes only the selected tab; other tabs are rebuilt when they are selected. The
        /// title combines the localized title, the rights group name and the current period. It
        /// needs ECommand.RightsGroup to be set.
        /// </summary>
        private void Command_OnNodesUpdated(object sender, EventArgs e)
        {
            RightsTab pTab = this.m_tcPanels.SelectedTab as RightsTab;
            if (pTab == null)
                return;
            if (ECommand == null)
                return;

            // Set menu bar display.
            this.m_msMenuBar.LabelText = string.Format("{0} {1} - {2}", ZalraRio.Blather.String("PermissionsControlTitle"),ECommand.RightsGroup.pName, GetPeriodString());
            // Update Rights Tab.
            UpdateTab(pTab);
            
        }
        #region OnContainerUpdated

        /// <summary>
        /// Rebuilds all tabs, one per compositor in the editor. It restores the previously selected
        /// index when that index is still in range, and otherwise falls back to the first tab.
        /// </summary>
        private void Command_OnContainerUpdated(object sender, EventArgs e)
        {
            // We must have an command control to update the display.
            if (ECommand == null)
                return;

            // Exit update if the container was only saved or not changed.
            ContainerChangeArgs eventArgs = e as ContainerChangeArgs;
            // Saving, or no change, leaves the displayed data valid, so nothing is rebuilt.
            if (eventArgs.Change == ContainerChanges.SAVE || eventArgs.Change == ContainerChanges.NONE)
                return;

            // Get the tab index.
            int index = m_tcPanels.SelectedIndex;

            // Do required updating.
            foreach (RightsTab rt1 in m_tcPanels.TabPages)
            {
                // Every tab's table is detached first, so a closed or replaced container's grids
                // stop pushing edits into the compositor.
                DataTable table = rt1.FreezePane.DataSource as DataTable;
                if (table != null)
                    table.ColumnChanging -= this.DataTable_ColumnChanging;
            }
            // On close, the handlers are already detached and the old tabs stay visible without
            // being rebuilt.
            if (eventArgs.Change == ContainerChanges.CLOSE)
                return;

            // Rebuild tab pages.
            m_tcPanels.TabPages.Clear();
            foreach (RightsCompositor pRC in ECommand.Editor.pRightsCompositors.Values)
            {
                RightsTab pTab = new RightsTab();
                pTab.Compositor = pRC;
                pTab.RightName = ZalraRio.LabelMoTron.GetLabel(pRC.pRightsSchemaID);
                pTab.ToolTip = m_ttToolTip;
                pTab.ReadOnly = ECommand.ReadOnly;
                m_tcPanels.TabPages.Add(pTab);
            }

            // Reset the tab index.
            if (index != -1 && m_tcPanels.TabCount - 1 >= index && index != m_tcPanels.SelectedIndex)
                m_tcPanels.SelectedIndex = index;
            else if (m_tcPanels.SelectedTab == null)
                m_tcPanels.SelectedIndex = 0;

            // Forface tab update.
            this.Command_OnNodesUpdated(null, System.EventArgs.Empty);
        }
        #endregion OnContainerUpdated

        #region Panels

        /// <summary>
        /// Keeps the grid 32 pixels smaller than the tab in each direction. It does nothing before
        /// the handle exists, when no tab is selected, or when the tab is too small to give a
        /// positive size.
        /// </summary>
        private void m_tcPanels_SizeChanged(object sender, EventArgs e)
        {

            if (!this.m_tcPanels.IsHandleCreated || this.m_tcPanels.SelectedTab == null)
                return;

            RightsTab pTab = this.m_tcPanels.SelectedTab as RightsTab;
            Size size1 = pTab.Size;
            if ((size1.Width > 32) && (size1.Height > 32))
            {
                Size size2 = new Size(size1.Width - 32, size1.Height - 32);
                if (pTab.FreezePane.Size != size2)
                    pTab.FreezePane.Size = size2;
            }
        }

        /// <summary>
        /// Switching tabs rebuilds the newly selected tab, since only the selected tab is refreshed
        /// on other events.
        /// </summary>
        private void m_tcPanels_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Command_OnNodesUpdated(sender, e);
        }

        #endregion //Panels

        #endregion //Event Handlers

        #region Control Properties
        /// <summary>
        /// Exposes the designer-created child controls to other code in this assembly.
        /// </summary>
        internal PaneLabel MenuBar
        {
            get
            {
                return this.m_msMenuBar;
            }
        }

        internal ToolStrip ToolBar
        {
            get
            {
                return m_tsToolBar;
            }
        }

        internal TabControl Panels
        {
            get
            {
                return this.m_tcPanels;
            }
        }

        internal ToolTip ToolTip
        {
            get
            {
                return this.m_ttToolTip;
            }
        }
        #endregion //Control Properties

        #region Cleanup
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // components owns the tooltip and the image list created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion //Cleanup

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionsPane));
            this.m_tcPanels = new System.Windows.Forms.TabControl();
            this.m_tsToolBar = new System.Windows.Forms.ToolStrip();
            this.m_ttToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
            this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
            this.SuspendLayout();
            // 
            // m_tcPanels
            // 
            this.m_tcPanels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tcPanels.Location = new System.Drawing.Point(0, 45);
            this.m_tcPanels.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_tcPanels.Name = "m_tcPanels";
            this.m_tcPanels.SelectedIndex = 0;
            this.m_tcPanels.Size = new System.Drawing.Size(225, 199);
            this.m_tcPanels.TabIndex = 2;
            this.m_tcPanels.SelectedIndexChanged += new System.EventHandler(this.m_tcPanels_SelectedIndexChanged);
            this.m_tcPanels.SizeChanged += new System.EventHandler(this.m_tcPanels_SizeChanged);
            // 
            // m_tsToolBar
            // 
            this.m_tsToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsToolBar.Location = new System.Drawing.Point(0, 20);
            this.m_tsToolBar.Name = "m_tsToolBar";
            this.m_tsToolBar.Size = new System.Drawing.Size(225, 25);
            this.m_tsToolBar.TabIndex = 1;
            // 
            // m_lstImages
            // 
            this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
            this.m_lstImages.TransparentColor = System.Drawing.Color.White;
            // 
            // m_msMenuBar
            // 
            this.m_msMenuBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.BackgroundImage")));
            this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_msMenuBar.Icon = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.Icon")));
            this.m_msMenuBar.LabelText = "Permissions";
            this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
            this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_msMenuBar.Name = "m_msMenuBar";
            this.m_msMenuBar.Size = new System.Drawing.Size(225, 20);
            this.m_msMenuBar.TabIndex = 0;
            this.m_msMenuBar.TabStop = false;
            // 
            // PermissionsPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.m_tcPanels);
            this.Controls.Add(this.m_tsToolBar);
            this.Controls.Add(this.m_msMenuBar);
            this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.Name = "PermissionsPane";
            this.Size = new System.Drawing.Size(225, 244);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion //Component Designer generated code
    }
}
