/*
 * Builds a frozen-pane view of one rights table from three RightsSpreadsheet grids bound to the
 * same DataSource: a top strip that shows column headers, a left strip of row labels and a center
 * body, plus a small corner DataGrid headed "Rights Profile Allows". The control scrolls by moving
 * the spreadsheets inside plain host controls according to its own scroll bars, so the grids'
 * built-in bars are shrunk to nothing. Setting DataSource builds a separate table style for each
 * grid, sizes every first column to the corner width and sizes the splitter. Resizes, splitter
 * moves and drags of the top grid's right edge all feed back into UpdateScrollBars.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using TELVILIO.Taceo.Components.Editor.Controls;

namespace TELVILIO.Taceo.Components.Editor.Components
{
	public class FreezePane : System.Windows.Forms.UserControl
	{
		#region Client Data

		// UI Control Data
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Corner grid above the left strip. It holds a one-column table and, once a non-empty
        /// DataTable is assigned, a single "Set All" row. The designer creates it disabled.
        /// </summary>
        private System.Windows.Forms.DataGrid m_dgDataGrid;
        /// <summary>
        /// External scroll bars. Their Value is turned into negative Left and Top offsets of the
        /// spreadsheets in the ValueChanged handlers.
        /// </summary>
        private System.Windows.Forms.HScrollBar m_HorzScrollBar;
        private System.Windows.Forms.VScrollBar m_VertScrollBar;
        /// <summary>
        /// Fills the 16-pixel corner beside the horizontal bar, so that bar ends where the vertical
        /// bar begins.
        /// </summary>
        private System.Windows.Forms.Panel m_pnlSpacer;
        private System.Windows.Forms.Splitter m_Splitter;
        private System.Windows.Forms.ToolTip m_ttToolTip1;
        private System.Windows.Forms.ToolTip m_ttToolTip2;
        private System.Windows.Forms.Panel m_Panel1;
        private System.Windows.Forms.Panel m_Panel2;
        private System.Windows.Forms.Panel m_Panel3;
        private System.Windows.Forms.Panel m_Panel4;
        private System.Windows.Forms.Panel m_Panel5;
        /// <summary>
        /// Containers that clip the spreadsheets. Scrolling moves the spreadsheets inside them, and
        /// the center host's SizeChanged recalculates the scroll bars.
        /// </summary>
        private System.Windows.Forms.Control m_ctrlRightsTop;
        private System.Windows.Forms.Control m_ctrlRightsCenter;
        private System.Windows.Forms.Control m_ctrlRightsLeft;
        private TELVILIO.Taceo.Components.Editor.Controls.RightsSpreadsheet m_ssRightsLeft;
        private TELVILIO.Taceo.Components.Editor.Controls.RightsSpreadsheet m_ssRightsCenter;
        private TELVILIO.Taceo.Components.Editor.Controls.RightsSpreadsheet m_ssRightsTop;

        // Spreadsheet Data
        private DataTable m_dtDataSource;
        /// <summary>
        /// Per-grid styles, kept so that ReadOnly and IsLocked can reach their column styles. They
        /// stay null until a DataTable is assigned, and once built the Build methods return them
        /// unchanged.
        /// </summary>
        private DataGridTableStyle m_tsTableStyleLeft;
        private DataGridTableStyle m_tsTableStyleCenter;
        private DataGridTableStyle m_tsTableStyleTop;

        // Display Data
        private DataGridTableStyle m_tsTableStyle;

        /// <summary>
        /// Start X of an edge drag, and the width the top grid's last column had at that moment. A
        /// value of -1 in m_nMinEdge means no drag is in progress, and MouseMove then does nothing.
        /// </summary>
        private int m_nStartX = -1;
        private int m_nMinEdge = -1;
        private bool m_bReadOnly;
        /// <summary>
        /// True while the right edge of the top grid is being dragged.
        /// </summary>
        private bool m_bMovingEdge;
        /// <summary>
        /// Reentrancy guard for m_ssRightsTop_SizeChanged, because the resizing that handler does
        /// can raise SizeChanged again.
        /// </summary>
        private bool m_bWait;

        #endregion

        #region Construction / Destruction

		/// <summary>
		/// Disposes the components container, which owns the two tooltips; base.Dispose then takes
		/// care of the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Prepares the corner grid before any data exists: a gray read-only style, an empty
		/// one-column table, an 80-pixel column to match the designer's 80-pixel left panel, and no
		/// add-new row.
		/// </summary>
		public FreezePane()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            this.DoubleBuffered = true;

            // Hide scroll bars on data grid
            HideDataGridScrollBars();

            // Create / add table style
            m_tsTableStyle = new DataGridTableStyle();
            m_tsTableStyle.RowHeadersVisible = false;
            m_tsTableStyle.AllowSorting = false;
            m_tsTableStyle.SelectionBackColor = m_tsTableStyle.BackColor = Color.FromArgb(127, 127, 127);
            m_tsTableStyle.SelectionForeColor = m_tsTableStyle.ForeColor = Color.White;
            m_tsTableStyle.GridLineColor = Color.FromArgb(236, 233, 216);
            m_tsTableStyle.ReadOnly = true;

            // Wire-up to DataGrid
            DataTable dt = new DataTable();
            dt.Columns.Add("Rights Profile Allows");
            DataGrid.DataSource = dt;

            // The style is created with no columns, so the width line below, which indexes column
            // 0, has to come after the style is attached to the bound grid.
            DataGrid.TableStyles.Add(m_tsTableStyle);

            // Hack to fix column size
            m_tsTableStyle.GridColumnStyles[0].Width = 80;

            // Wire-up events
            DataGrid.CurrentCellChanged += new EventHandler(m_ssRightsLeft_CurrentCellChanged);

            // Hack to made the top grid appear to be read only
            CurrencyManager cm = (CurrencyManager)DataGrid.BindingContext[DataGrid.DataSource, DataGrid.DataMember];
            ((DataView)cm.List).AllowNew = false;

            // Update scroll bars
            UpdateScrollBars();
		}

		#endregion

		#region Public Data

        /// <summary>
        /// Valid only when the control sits inside a Taceo top-level form; any other top-level
        /// control makes the cast throw, and no top-level control gives null.
        /// </summary>
        internal Taceo Taceo { get { return (Taceo)TopLevelControl; } }

		/// <summary>
		/// Covers the center and top grids and their styles only, because the left grid is always
		/// read-only. Styles built later copy m_bReadOnly, so this can be set before or after
		/// DataSource.
		/// </summary>
		internal bool ReadOnly
        {
			set 
			{
                m_bReadOnly = value;
                RightsCenter.ReadOnly = value;
                RightsTop.ReadOnly = value;
                // A gray background marks read-only mode across the corner grid, the splitter and
                // all three hosts; white marks editable mode.
                DataGrid.BackgroundColor = Splitter.BackColor = ctrlRightsCenter.BackColor = ctrlRightsTop.BackColor = ctrlRightsLeft.BackColor = value ? SystemColors.InactiveBorder : Color.White;

                if(m_tsTableStyleCenter != null)
                    m_tsTableStyleCenter.ReadOnly = value;
                if(m_tsTableStyleTop != null)
                    m_tsTableStyleTop.ReadOnly = value;
            }
			get { return m_bReadOnly; }
		}

		/// <summary>
		/// The same object is bound to all three spreadsheets. Only a DataTable gets styles, the
		/// corner row and splitter sizing; any other value is bound but otherwise left alone.
		/// </summary>
		internal object DataSource 
		{
			set 
            {
                RightsCenter.DataSource = value;
                RightsLeft.DataSource = value;
                RightsTop.DataSource = value;
                
                if(value is DataTable)
                {
                    m_dtDataSource = (DataTable)value;
                    // BUILD THE DATA SOURCES FOR THIS VIEW
                    m_tsTableStyleCenter = BuildCenterStyle();
                    m_tsTableStyleTop = BuildTopStyle();
                    m_tsTableStyleLeft = BuildLeftStyle();
                    
                    // PLACE THE DATA IN THE DATAGRIDS
                    RightsCenter.TableStyles.Clear();
                    RightsTop.TableStyles.Clear();
                    RightsLeft.TableStyles.Clear();

                    RightsCenter.TableStyles.Add(m_tsTableStyleCenter);
                    RightsTop.TableStyles.Add(m_tsTableStyleTop);
                    RightsLeft.TableStyles.Add(m_tsTableStyleLeft);

                    // Hack to fix column size
                    m_tsTableStyleCenter.GridColumnStyles[0].Width = DataGrid.Width;
                    // Every grid's first column is set to the corner grid's width so that the
                    // label column lines up. The scroll handlers later shift the center and top
                    // grids left by this same width to hide their copy of the labels.
                    m_tsTableStyleTop.GridColumnStyles[0].Width = DataGrid.Width;
                    m_tsTableStyleLeft.GridColumnStyles[0].Width = DataGrid.Width;
                    m_tsTableStyle.GridColumnStyles[0].Width = DataGrid.Width;

                    // Redo column width for top row
                    RightsTop.ExpandColumns();
                    // Set again after ExpandColumns so that the top grid's first column still
                    // matches the corner width.
                    m_tsTableStyleTop.GridColumnStyles[0].Width = DataGrid.Width;

                    // Set deafult values
                    RightsCenter.UpdateSize();
                    RightsLeft.UpdateSize();

                    // Setup leftmost column for data grid
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Rights Profile Allows");
                    // The "Set All" row is added only when the data has at least one row; an empty
                    // table leaves the corner grid with no rows.
                    if (m_dtDataSource.Rows.Count > 0)
                    {
                        dt.Rows.Add(new object[] { "Set All" });
                    }
                    DataGrid.DataSource = dt;
                    // Replacing the corner grid's DataSource is why its style and the AllowNew
                    // setting below are applied again here.
                    DataGrid.ReadOnly = true;
                    DataGrid.TableStyles.Clear();
                    DataGrid.TableStyles.Add(m_tsTableStyle);

                    // Hack to made the top grid appear to be read only
                    CurrencyManager cm = (CurrencyManager)DataGrid.BindingContext[DataGrid.DataSource, DataGrid.DataMember];
                    ((DataView)cm.List).AllowNew = false;

                    // Auto size the splitter
                    m_Splitter_DoubleClick(null, EventArgs.Empty);

                    // Hide Scroll Bars on Data grid
                    HideDataGridScrollBars();
                }
                else
                {
                    // Only the table reference is cleared. The style fields keep their values, and
                    // later Build calls hand them back.
                    m_dtDataSource = null;
                }
            }
			// Reads from the center grid, which is enough because the setter binds all three grids
			// to the same value.
			get { return RightsCenter.DataSource; }
		}

		/// <summary>
		/// Internal accessors that expose the designer-created controls to other editor code.
		/// </summary>
		internal System.Windows.Forms.DataGrid DataGrid { get { return m_dgDataGrid; } }
        internal System.Windows.Forms.HScrollBar HorzScrollBar { get { return m_HorzScrollBar; } }
        internal System.Windows.Forms.VScrollBar VertScrollBar { get { return m_VertScrollBar; } }
        internal System.Windows.Forms.Panel Spacer { get { return m_pnlSpacer; } }
        internal System.Windows.Forms.Splitter Splitter { get { return m_Splitter; } }
        internal System.Windows.Forms.ToolTip ToolTip1 { get { return m_ttToolTip1; } }
        internal System.Windows.Forms.ToolTip ToolTip2 { get { return m_ttToolTip2; } }
        internal System.Windows.Forms.Panel Panel1 { get { return m_Panel1; } }
        internal System.Windows.Forms.Panel Panel2 { get { return m_Panel2; } }
        internal System.Windows.Forms.Panel Panel3 { get { return m_Panel3; } }
        internal System.Windows.Forms.Panel Panel4 { get { return m_Panel4; } }
        internal System.Windows.Forms.Panel Panel5 { get { return m_Panel5; } }
        internal System.Windows.Forms.Control ctrlRightsTop { get { return m_ctrlRightsTop; } }
        internal System.Windows.Forms.Control ctrlRightsCenter { get { return m_ctrlRightsCenter; } }
        internal System.Windows.Forms.Control ctrlRightsLeft { get { return m_ctrlRightsLeft; } }
        internal RightsSpreadsheet RightsLeft { get { return m_ssRightsLeft; } }
        internal RightsSpreadsheet RightsCenter { get { return m_ssRightsCenter; } }
        internal RightsSpreadsheet RightsTop { get { return m_ssRightsTop; } }
        

		/// <summary>
		/// Sets the row entry of the given column's style in both the top and center grids. Button
		/// columns and disabled text columns each take the value through their own indexer, and
		/// other column types are skipped. Does nothing until a DataTable has been assigned.
		/// </summary>
		internal void IsLocked(int column, int row, bool val)
		{
			if(m_tsTableStyleTop == null || 
			   m_tsTableStyleCenter == null)
				return;

			DataGridButtonColumn topStyle = m_tsTableStyleTop.GridColumnStyles[column] as DataGridButtonColumn;
			DataGridButtonColumn centerStyle = m_tsTableStyleCenter.GridColumnStyles[column] as DataGridButtonColumn;
			
			if(topStyle != null)
				topStyle[row] = val;
			if(centerStyle != null)
				centerStyle[row] = val;

			DisabledDataGridTextBoxColumn topText = m_tsTableStyleTop.GridColumnStyles[column] as DisabledDataGridTextBoxColumn;
			DisabledDataGridTextBoxColumn centerText = m_tsTableStyleCenter.GridColumnStyles[column] as DisabledDataGridTextBoxColumn;
			
			if(topText != null)
				topText[row] = val;
			if(centerText != null)
				centerText[row] = val;
		}

		#endregion

		#region Client Methods

        internal void InitializeCommands()
        {
        }

		private void InitializeResources()
		{
		}

		private void InitializeEvents()
		{
		}

        /// <summary>
        /// Sizes both scroll bars to the gap between the center host (the view) and the center
        /// spreadsheet (the content), then re-applies the current scroll offsets.
        /// </summary>
        private void UpdateScrollBars()
        {
            // Skips the update while the host is too small to show the one row plus 4 pixels that
            // are taken off the view height below.
            if (ctrlRightsCenter.Width < 0 || ctrlRightsCenter.Height - (RightsCenter.PreferredRowHeight + 4) < 0) return;

            // Update scroll bars
            int nViewWidth = ctrlRightsCenter.Width;
            int nViewHeight = ctrlRightsCenter.Height - (RightsCenter.PreferredRowHeight + 4);

            // Grab starting column width
            int nColumnWidth = (RightsCenter.TableStyles.Count == 0)
                ? RightsCenter.PreferredColumnWidth
                : RightsCenter.TableStyles[0].GridColumnStyles[0].Width;

            // Adjust view width for row labels width
            int nContentWidth = RightsCenter.Width - (nColumnWidth + 1);
            // The content width leaves out the hidden label column plus 1 pixel. Example: a
            // 900-pixel grid with an 80-pixel first column gives 819.
            int nContentHeight = RightsCenter.Height;

            // Update scrollbars enabled property
            HorzScrollBar.Enabled = nViewWidth < nContentWidth;
            // A bar is enabled only when the content is larger than the view.
            VertScrollBar.Enabled = nViewHeight < nContentHeight;

            // Set scroll bar values
            HorzScrollBar.Maximum = nContentWidth;
            // With a 400-pixel view this gives SmallChange 40 and LargeChange 400. Because
            // LargeChange equals the view, the highest Value a user can reach is Maximum -
            // LargeChange + 1, which puts the content's far edge at the view's edge.
            HorzScrollBar.SmallChange = nViewWidth / 10;
            HorzScrollBar.LargeChange = nViewWidth;
            VertScrollBar.Maximum = nContentHeight;
            VertScrollBar.SmallChange = nViewHeight / 10;
            VertScrollBar.LargeChange = nViewHeight;
            if (VertScrollBar.Minimum < 0) VertScrollBar.Minimum = 0;
            if (HorzScrollBar.Minimum < 0) HorzScrollBar.Minimum = 0;

            // Update grid
            if (HorzScrollBar.Enabled || HorzScrollBar.Value == HorzScrollBar.Minimum)
                m_HorzScrollBar_ValueChanged(null, EventArgs.Empty);
            else
                HorzScrollBar.Value = 0;
            // For each bar: if it is enabled or already at its minimum, the handler is called
            // directly to re-place the grids for the current Value. Otherwise Value is reset to 0,
            // which raises ValueChanged and moves the grids back.
            if (VertScrollBar.Enabled || VertScrollBar.Value == VertScrollBar.Minimum)
                m_VertScrollBar_ValueChanged(null, EventArgs.Empty);
            else
                VertScrollBar.Value = 0;
        }

        /// <summary>
        /// Style for the top grid: gray cells with white text, sorting off, one column per
        /// DataTable column in table order, so indexes match the center style's.
        /// </summary>
        private DataGridTableStyle BuildTopStyle()
        {
            // Don't build if it has already been build
            if (m_tsTableStyleTop != null) return m_tsTableStyleTop;

            // CALCULATE A UNIQUE TABLESTYLE FOR THE TOP GRID
            DataGridTableStyle dgTableStyle = new DataGridTableStyle();
            // The MappingName matches the table name so that the grid chooses this style for the
            // bound table. m_ssRightsTop_SizeChanged also looks styles up by this name.
            dgTableStyle.MappingName = m_dtDataSource.TableName;

            // SET THE GRIDS LOOK AND FEEL HERE
            dgTableStyle.RowHeadersVisible = false;
            dgTableStyle.AllowSorting = false;
            dgTableStyle.SelectionBackColor = dgTableStyle.BackColor = Color.FromArgb(127, 127, 127);
            dgTableStyle.SelectionForeColor = dgTableStyle.ForeColor = Color.White;
            dgTableStyle.GridLineColor = Color.FromArgb(236, 233, 216);

            // FILL IN THE COLUMN DATA
            for (int i = 0; i < m_dtDataSource.Columns.Count; i++)
            {
                // Bool columns are drawn as button columns and all others as disabled text
                // columns. IsLocked relies on these two types.
                if (m_dtDataSource.Columns[i].DataType == typeof(bool))
                {
                    DataGridButtonColumn dgButtonColumn = new DataGridButtonColumn();
                    dgButtonColumn.HeaderText = dgButtonColumn.MappingName = m_dtDataSource.Columns[i].ColumnName;
                    dgTableStyle.GridColumnStyles.Add(dgButtonColumn);
                }
                else
                {
                    DisabledDataGridTextBoxColumn dgTextColumn = new DisabledDataGridTextBoxColumn();
                    dgTextColumn.HeaderText = dgTextColumn.MappingName = m_dtDataSource.Columns[i].ColumnName;
                    dgTableStyle.GridColumnStyles.Add(dgTextColumn);
                }
            }

            // SET THE READ ONLY STATE
            dgTableStyle.ReadOnly = m_bReadOnly;
            return dgTableStyle;
        }

        /// <summary>
        /// Style for the center grid: the same column layout as the top style, but with light-gray
        /// rows alternating with white rows.
        /// </summary>
        private DataGridTableStyle BuildCenterStyle()
        {
            // Don't build if it has already been build
            if (m_tsTableStyleCenter != null) return m_tsTableStyleCenter;

            // CALCULATE A UNIQUE TABLESTYLE FOR THE CENTER GRID
            DataGridTableStyle dgTableStyle = new DataGridTableStyle();
            dgTableStyle.MappingName = m_dtDataSource.TableName;

            // SET THE GRIDS LOOK AND FEEL HERE
            dgTableStyle.RowHeadersVisible = false;
            dgTableStyle.SelectionBackColor = dgTableStyle.AlternatingBackColor = Color.White;
            dgTableStyle.BackColor = Color.FromArgb(229, 229, 229);
            dgTableStyle.SelectionForeColor = dgTableStyle.ForeColor;
            dgTableStyle.GridLineColor = Color.FromArgb(236, 233, 216);

            // FILL IN THE COLUMN DATA
            for (int i = 0; i < m_dtDataSource.Columns.Count; i++)
            {
                if (m_dtDataSource.Columns[i].DataType == typeof(bool))
                {
                    DataGridButtonColumn dgButtonColumn = new DataGridButtonColumn();
                    dgButtonColumn.HeaderText = dgButtonColumn.MappingName = m_dtDataSource.Columns[i].ColumnName;
                    dgTableStyle.GridColumnStyles.Add(dgButtonColumn);
                }
                else
                {
                    DisabledDataGridTextBoxColumn dgTextColumn = new DisabledDataGridTextBoxColumn();
                    dgTextColumn.HeaderText = dgTextColumn.MappingName = m_dtDataSource.Columns[i].ColumnName;
                    dgTableStyle.GridColumnStyles.Add(dgTextColumn);
                }
            }

            // SET THE READ ONLY STATE
            dgTableStyle.ReadOnly = m_bReadOnly;

            return dgTableStyle;
        }

        /// <summary>
        /// Style for the left grid: column 0 is an icon column and the rest are plain text columns.
        /// It is read-only whatever m_bReadOnly says.
        /// </summary>
        private DataGridTableStyle BuildLeftStyle()
        {
            // Don't build if it has already been build
            if (m_tsTableStyleLeft != null) return m_tsTableStyleLeft;

            // CALCULATE A UNIQUE TABLESTYLE FOR THE LEFT GRID
            DataGridTableStyle dgTableStyle = new DataGridTableStyle();
            dgTableStyle.MappingName = m_dtDataSource.TableName;

            // SET THE GRIDS LOOK AND FEEL HERE
            dgTableStyle.RowHeadersVisible = false;
            dgTableStyle.SelectionBackColor = dgTableStyle.AlternatingBackColor = dgTableStyle.BackColor = Color.FromArgb(191, 191, 191);
            dgTableStyle.SelectionForeColor = dgTableStyle.ForeColor = Color.Black;
            dgTableStyle.GridLineColor = Color.FromArgb(236, 233, 216);

            // FILL IN THE COLUMN DATA
            DataGridIconColumn dgIconColumn = new DataGridIconColumn();
            // Assumes the table has at least one column.
            dgIconColumn.HeaderText = dgIconColumn.MappingName = m_dtDataSource.Columns[0].ColumnName;
            dgTableStyle.GridColumnStyles.Add(dgIconColumn);
            for (int i = 1; i < m_dtDataSource.Columns.Count; i++)
            {
                DataGridTextBoxColumn dgTextColumn = new DataGridTextBoxColumn();
                dgTextColumn.HeaderText = dgTextColumn.MappingName = m_dtDataSource.Columns[i].ColumnName;
                dgTableStyle.GridColumnStyles.Add(dgTextColumn);
            }

            // MAKE THIS GRID READ ONLY
            dgTableStyle.ReadOnly = true;

            return dgTableStyle;
        }

        /// <summary>
        /// The DataGrid does not expose its scroll bars publicly, so its non-public HorizScrollBar
        /// and VertScrollBar properties are read by reflection and both bars are shrunk to zero
        /// size.
        /// </summary>
        private void HideDataGridScrollBars()
        {
            // Hide scroll bars on data grid
            PropertyInfo pi = DataGrid.GetType().GetProperty("HorizScrollBar", BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo pi2 = DataGrid.GetType().GetProperty("VertScrollBar", BindingFlags.NonPublic | BindingFlags.Instance);
            ScrollBar hsb = (ScrollBar)pi.GetValue(DataGrid, null);
            ScrollBar vsb = (ScrollBar)pi2.GetValue(DataGrid, null);
            vsb.Height = 0;
            vsb.Width = 0;
            hsb.Height = 0;
            hsb.Width = 0;
            DataGrid.Invalidate();
        }

        #endregion

        #region Events

        /// <summary>
        /// Any resize of the whole control recomputes the scroll bars.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        /// <summary>
        /// Wired to the center host's SizeChanged; also covers splitter moves and other layout
        /// changes that do not resize the whole control.
        /// </summary>
        private void panel1_SizeChanged(object sender, EventArgs e)
        {
            UpdateScrollBars();
        }

        /// <summary>
        /// Moves the center and left grids up by the bar's Value, starting from an offset of one
        /// row height plus 3 pixels.
        /// </summary>
        private void m_VertScrollBar_ValueChanged(object sender, EventArgs e)
        {
            int nRowHeight = (RightsCenter.TableStyles.Count == 0 ? RightsCenter.PreferredRowHeight : RightsCenter.TableStyles[0].PreferredRowHeight) + 3;
            // Example: with a row height of 16, nRowHeight becomes -19, so Top is 19 at Value 0
            // and -31 at Value 50.
            nRowHeight = -nRowHeight;
            RightsCenter.Top = -(nRowHeight + VertScrollBar.Value);
            RightsLeft.Top = -(nRowHeight + VertScrollBar.Value);
        }

        /// <summary>
        /// Moves the center and top grids left by their first column's width plus the bar's Value.
        /// This keeps their label column out of view, since the left grid shows the labels.
        /// </summary>
        private void m_HorzScrollBar_ValueChanged(object sender, EventArgs e)
        {
            int nColumnWidth = RightsCenter.TableStyles.Count == 0 ? RightsCenter.PreferredColumnWidth : RightsCenter.TableStyles[0].GridColumnStyles[0].Width;
            // Example: an 80-pixel first column at Value 120 gives Left = -200.
            RightsCenter.Left = -(nColumnWidth + HorzScrollBar.Value);
            RightsTop.Left = -(nColumnWidth + HorzScrollBar.Value);
        }

        /// <summary>
        /// Runs when the top grid is resized, including during an edge drag. It copies each top
        /// column width onto the center grid so both scroll in step, then resizes the center and
        /// left grids and the scroll bars.
        /// </summary>
        private void m_ssRightsTop_SizeChanged(object sender, EventArgs e)
        {
            if (m_bWait) return;
            m_bWait = true;

            DataTable dtDataSource = DataSource as DataTable;

            if (dtDataSource != null && RightsCenter.TableStyles.Count != 0)
            {
                for (int i = 0; i < dtDataSource.Columns.Count; i++)
                {
                    // The chained assignment writes the top width back onto itself and onto the
                    // center column at the same index. This relies on both styles having the same
                    // column order.
                    RightsCenter.TableStyles[dtDataSource.TableName].GridColumnStyles[i].Width = RightsTop.TableStyles[dtDataSource.TableName].GridColumnStyles[i].Width = RightsTop.TableStyles[dtDataSource.TableName].GridColumnStyles[i].Width;
                }
            }

            RightsCenter.UpdateSize();
            RightsLeft.UpdateSize();
            UpdateScrollBars();
            m_bWait = false;
        }

        /// <summary>
        /// Toggles a bool cell under the mouse. Row 0 cycles through null, false, true and back to
        /// false. In other rows a null value stays DBNull and any other value is flipped. Nullness
        /// is checked in m_dtDataSource at the grid's row index.
        /// </summary>
        private void SpreadsheetMouseUp(object sender, MouseEventArgs e)
        {
            // Exit if grid is invalid
            DataGrid dg = sender as DataGrid;
            if (dg == null) return;

            // Check hit data
            DataGrid.HitTestInfo hti = dg.HitTest(e.X, e.Y);

            // Valid hit data
            if (hti.Type == DataGrid.HitTestType.Cell &&
                hti.Column >= 0 && hti.Column < dg.TableStyles[0].GridColumnStyles.Count &&
                dg.TableStyles[0].GridColumnStyles[hti.Column] is DataGridBoolColumn)
            {
                // Special case for hidden header
                if (hti.Row == 0)
                {
                    // Example: a null cell in row 0 becomes false, the next click makes it true,
                    // and the click after that makes it false again.
                    if (m_dtDataSource.Rows[hti.Row].IsNull(hti.Column))
                    {
                        dg[hti.Row, hti.Column] = false;
                    }
                    else if (dg[hti.Row, hti.Column].Equals(false))
                    {
                        dg[hti.Row, hti.Column] = true;
                    }
                    else if (dg[hti.Row, hti.Column].Equals(true))
                    {
                        dg[hti.Row, hti.Column] = false;
                    }
                }
                // Regular click
                else
                {
                    if (m_dtDataSource.Rows[hti.Row].IsNull(hti.Column))
                    {
                        dg[hti.Row, hti.Column] = DBNull.Value;
                    }
                    else
                    {
                        dg[hti.Row, hti.Column] = !(bool)dg[hti.Row, hti.Column];
                    }
                }
            }
        }

        /// <summary>
        /// Wired to both the corner grid and the left grid. A cell change whose current mouse
        /// position is over column 0 clears the selection, so label cells never show as selected.
        /// </summary>
        private void m_ssRightsLeft_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid dg = sender as DataGrid;

            // Check hit data
            DataGrid.HitTestInfo hti = dg.HitTest(dg.PointToClient(System.Windows.Forms.Control.MousePosition));

            // First column hit
            if (hti.Column == 0)
            {
                // Clear the selection
                dg.CurrentCell = new DataGridCell(-1, -1);
            }
        }

        /// <summary>
        /// Keeps the left grid's first column and the corner grid's column as wide as their hosts
        /// after the user drags the splitter.
        /// </summary>
        private void m_Splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            RightsLeft.TableStyles[0].GridColumnStyles[0].Width = ctrlRightsLeft.Width;

            DataGrid.TableStyles[0].GridColumnStyles[0].Width = DataGrid.Width;
        }

        /// <summary>
        /// Fits the splitter to the widest row label, never going below 110 pixels.
        /// </summary>
        private void m_Splitter_DoubleClick(object sender, System.EventArgs e)
        {
            // Get the minimum width necessary to display text
            float floatWidth = 110;
            int nRowCount = m_dtDataSource == null ? 0 : m_dtDataSource.Rows.Count;
            using (Graphics g = Graphics.FromHwnd(RightsLeft.Handle))
            {
                StringFormat format = new StringFormat(StringFormat.GenericTypographic);
                for (int i = 0; i < nRowCount; i++)
                {
                    // Measures column 0 of each left-grid row with typographic formatting,
                    // wrapping at 500 pixels.
                    SizeF size = g.MeasureString(RightsLeft[i, 0].ToString(), RightsLeft.Font, 500, format);
                    if (size.Width > floatWidth)
                        floatWidth = size.Width;
                }
            }

            // 6 pixels of padding. Example: a widest label of 140.3 gives 146, and no rows gives
            // 116.
            Splitter.SplitPosition = (int)floatWidth + 6;
        }

        /// <summary>
        /// Starts an edge drag when the press lands within 3 pixels of the top grid's right edge.
        /// </summary>
        private void m_ssRightsTop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Check to see if you clicked the border of the grid
            m_bMovingEdge = e.X >= RightsTop.Width - 3 && e.X <= RightsTop.Width + 3;

            // If it has been detected set up the starting sizes
            if (m_bMovingEdge)
            {
                // Use last column as minimum width
                m_nMinEdge = RightsTop.TableStyles[0].GridColumnStyles[RightsTop.TableStyles[0].GridColumnStyles.Count - 1].Width;
                // Records the start X, then widens the last column by 30 pixels, presumably so the
                // edge stays under the pointer while dragging.
                m_nStartX = e.X;

                // Stretch end point
                RightsTop.TableStyles[0].GridColumnStyles[RightsTop.TableStyles[0].GridColumnStyles.Count - 1].Width += 30;
            }
        }

        /// <summary>
        /// If the pointer comes back with the left button released, the drag is cancelled by
        /// resetting m_nMinEdge to -1.
        /// </summary>
        private void m_ssRightsTop_MouseEnter(object sender, System.EventArgs e)
        {
            // Do cleanup when leaving dataGrid
            if (m_bMovingEdge)
            {
                m_bMovingEdge = MouseButtons.Left == System.Windows.Forms.Control.MouseButtons;
                if (!m_bMovingEdge) m_nMinEdge = -1;
            }
        }

        /// <summary>
        /// Ends the drag and resizes the scroll bars to the new content width.
        /// </summary>
        private void m_ssRightsTop_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_bMovingEdge)
            {
                m_bMovingEdge = false;
                m_nMinEdge = -1;

                UpdateScrollBars();
            }
        }

        /// <summary>
        /// Resizes the last top column by the distance moved and widens the grid to the pointer.
        /// The check e.X &gt; m_nStartX - m_nMinEdge keeps the new width above zero.
        /// </summary>
        private void m_ssRightsTop_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Update position of column width
            if (m_bMovingEdge && m_nMinEdge != -1 && e.X > m_nStartX - m_nMinEdge)
            {
                // Example: last column 80 and start X 500; moving to 540 sets the column to 120
                // and the grid width to 540. Moving to 420 or less does nothing.
                RightsTop.TableStyles[0].GridColumnStyles[RightsTop.TableStyles[0].GridColumnStyles.Count - 1].Width = m_nMinEdge + (e.X - m_nStartX);
                RightsTop.Width = e.X;
            }
        }

        #endregion

        #region Windows Form Designer generated code

		/// <summary>
		/// Layout: Panel3 fills the control and holds Panel4, the vertical bar on the right and
		/// Panel5 along the bottom with the horizontal bar. Panel4 holds Panel1 on the left (corner
		/// grid over the left host), the splitter (minimum 80) and Panel2 (top host over the center
		/// host).
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.m_HorzScrollBar = new System.Windows.Forms.HScrollBar();
            this.m_VertScrollBar = new System.Windows.Forms.VScrollBar();
            this.m_ttToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_Panel3 = new System.Windows.Forms.Panel();
            this.m_Panel4 = new System.Windows.Forms.Panel();
            this.m_Panel2 = new System.Windows.Forms.Panel();
            this.m_ctrlRightsTop = new System.Windows.Forms.Control();
            this.m_ssRightsTop = new TELVILIO.Taceo.Components.Editor.Controls.RightsSpreadsheet();
            this.m_ctrlRightsCenter = new System.Windows.Forms.Control();
            this.m_ssRightsCenter = new TELVILIO.Taceo.Components.Editor.Controls.RightsSpreadsheet();
            this.m_Splitter = new System.Windows.Forms.Splitter();
            this.m_Panel1 = new System.Windows.Forms.Panel();
            this.m_dgDataGrid = new System.Windows.Forms.DataGrid();
            this.m_ctrlRightsLeft = new System.Windows.Forms.Control();
            this.m_ssRightsLeft = new TELVILIO.Taceo.Components.Editor.Controls.RightsSpreadsheet();
            this.m_Panel5 = new System.Windows.Forms.Panel();
            this.m_pnlSpacer = new System.Windows.Forms.Panel();
            this.m_ttToolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.m_Panel3.SuspendLayout();
            this.m_Panel4.SuspendLayout();
            this.m_Panel2.SuspendLayout();
            this.m_ctrlRightsTop.SuspendLayout();
            this.m_ssRightsTop.BeginInit();
            this.m_ctrlRightsCenter.SuspendLayout();
            this.m_ssRightsCenter.BeginInit();
            this.m_Panel1.SuspendLayout();
            this.m_dgDataGrid.BeginInit();
            this.m_ctrlRightsLeft.SuspendLayout();
            this.m_ssRightsLeft.BeginInit();
            this.m_Panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_HorzScrollBar
            // 
            this.m_HorzScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_HorzScrollBar.Location = new System.Drawing.Point(0, 0);
            this.m_HorzScrollBar.Name = "m_HorzScrollBar";
            this.m_HorzScrollBar.Size = new System.Drawing.Size(576, 16);
            this.m_HorzScrollBar.TabIndex = 9;
            this.m_HorzScrollBar.ValueChanged += new System.EventHandler(this.m_HorzScrollBar_ValueChanged);
            // 
            // m_VertScrollBar
            // 
            this.m_VertScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_VertScrollBar.Location = new System.Drawing.Point(576, 0);
            this.m_VertScrollBar.Name = "m_VertScrollBar";
            this.m_VertScrollBar.Size = new System.Drawing.Size(16, 364);
            this.m_VertScrollBar.TabIndex = 8;
            this.m_VertScrollBar.ValueChanged += new System.EventHandler(this.m_VertScrollBar_ValueChanged);
            // 
            // m_Panel3
            // 
            this.m_Panel3.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_Panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Panel3.Controls.Add(this.m_Panel4);
            this.m_Panel3.Controls.Add(this.m_VertScrollBar);
            this.m_Panel3.Controls.Add(this.m_Panel5);
            this.m_Panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel3.Location = new System.Drawing.Point(0, 0);
            this.m_Panel3.Name = "m_Panel3";
            this.m_Panel3.Size = new System.Drawing.Size(594, 382);
            this.m_Panel3.TabIndex = 10;
            // 
            // m_Panel4
            // 
            this.m_Panel4.Controls.Add(this.m_Panel2);
            this.m_Panel4.Controls.Add(this.m_Splitter);
            this.m_Panel4.Controls.Add(this.m_Panel1);
            this.m_Panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel4.Location = new System.Drawing.Point(0, 0);
            this.m_Panel4.Name = "m_Panel4";
            this.m_Panel4.Size = new System.Drawing.Size(576, 364);
            this.m_Panel4.TabIndex = 13;
            // 
            // m_Panel2
            // 
            this.m_Panel2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_Panel2.Controls.Add(this.m_ctrlRightsTop);
            this.m_Panel2.Controls.Add(this.m_ctrlRightsCenter);
            this.m_Panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Panel2.Location = new System.Drawing.Point(83, 0);
            this.m_Panel2.Name = "m_Panel2";
            this.m_Panel2.Size = new System.Drawing.Size(493, 364);
            this.m_Panel2.TabIndex = 2;
            // 
            // m_ctrlRightsTop
            // 
            this.m_ctrlRightsTop.BackColor = System.Drawing.Color.White;
            this.m_ctrlRightsTop.Controls.Add(this.m_ssRightsTop);
            this.m_ctrlRightsTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_ctrlRightsTop.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlRightsTop.Name = "m_ctrlRightsTop";
            this.m_ctrlRightsTop.Size = new System.Drawing.Size(493, 40);
            this.m_ctrlRightsTop.TabIndex = 11;
            // 
            // m_ssRightsTop
            // 
            this.m_ssRightsTop.AllowNavigation = false;
            this.m_ssRightsTop.AllowSorting = false;
            this.m_ssRightsTop.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_ssRightsTop.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_ssRightsTop.CaptionVisible = false;
            this.m_ssRightsTop.DataMember = "";
            this.m_ssRightsTop.GridLineColor = System.Drawing.SystemColors.ControlText;
            this.m_ssRightsTop.HeaderBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_ssRightsTop.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ssRightsTop.Location = new System.Drawing.Point(0, 0);
            this.m_ssRightsTop.Name = "m_ssRightsTop";
            this.m_ssRightsTop.PreferredColumnWidth = 80;
            this.m_ssRightsTop.RowHeadersVisible = false;
            this.m_ssRightsTop.Size = new System.Drawing.Size(100, 100);
            this.m_ssRightsTop.TabIndex = 0;
            this.m_ssRightsTop.SizeChanged += new System.EventHandler(this.m_ssRightsTop_SizeChanged);
            this.m_ssRightsTop.MouseEnter += new System.EventHandler(this.m_ssRightsTop_MouseEnter);
            this.m_ssRightsTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_ssRightsTop_MouseMove);
            this.m_ssRightsTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_ssRightsTop_MouseUp);
            this.m_ssRightsTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_ssRightsTop_MouseDown);
            // 
            // m_ctrlRightsCenter
            // 
            this.m_ctrlRightsCenter.BackColor = System.Drawing.Color.White;
            this.m_ctrlRightsCenter.Controls.Add(this.m_ssRightsCenter);
            this.m_ctrlRightsCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlRightsCenter.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlRightsCenter.Name = "m_ctrlRightsCenter";
            this.m_ctrlRightsCenter.Size = new System.Drawing.Size(493, 364);
            this.m_ctrlRightsCenter.TabIndex = 12;
            this.m_ctrlRightsCenter.SizeChanged += new System.EventHandler(this.panel1_SizeChanged);
            // 
            // m_ssRightsCenter
            // 
            this.m_ssRightsCenter.AllowNavigation = false;
            this.m_ssRightsCenter.AllowSorting = false;
            this.m_ssRightsCenter.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_ssRightsCenter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_ssRightsCenter.CaptionVisible = false;
            this.m_ssRightsCenter.ColumnHeadersVisible = false;
            this.m_ssRightsCenter.DataMember = "";
            this.m_ssRightsCenter.GridLineColor = System.Drawing.SystemColors.ControlText;
            this.m_ssRightsCenter.HeaderBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_ssRightsCenter.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ssRightsCenter.Location = new System.Drawing.Point(0, 0);
            this.m_ssRightsCenter.Name = "m_ssRightsCenter";
            this.m_ssRightsCenter.PreferredColumnWidth = 80;
            this.m_ssRightsCenter.RowHeadersVisible = false;
            this.m_ssRightsCenter.Size = new System.Drawing.Size(100, 100);
            this.m_ssRightsCenter.TabIndex = 0;
            // 
            // m_Splitter
            // 
            this.m_Splitter.BackColor = System.Drawing.Color.White;
            this.m_Splitter.Location = new System.Drawing.Point(80, 0);
            this.m_Splitter.MinSize = 80;
            this.m_Splitter.Name = "m_Splitter";
            this.m_Splitter.Size = new System.Drawing.Size(3, 364);
            this.m_Splitter.TabIndex = 1;
            this.m_Splitter.TabStop = false;
            this.m_Splitter.DoubleClick += new System.EventHandler(this.m_Splitter_DoubleClick);
            this.m_Splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.m_Splitter_SplitterMoved);
            // 
            // m_Panel1
            // 
            this.m_Panel1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_Panel1.Controls.Add(this.m_dgDataGrid);
            this.m_Panel1.Controls.Add(this.m_ctrlRightsLeft);
            this.m_Panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_Panel1.Location = new System.Drawing.Point(0, 0);
            this.m_Panel1.Name = "m_Panel1";
            this.m_Panel1.Size = new System.Drawing.Size(80, 364);
            this.m_Panel1.TabIndex = 0;
            // 
            // m_dgDataGrid
            // 
            this.m_dgDataGrid.AllowNavigation = false;
            this.m_dgDataGrid.AllowSorting = false;
            this.m_dgDataGrid.AlternatingBackColor = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_dgDataGrid.BackColor = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_dgDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.m_dgDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dgDataGrid.CaptionVisible = false;
            this.m_dgDataGrid.DataMember = "";
            this.m_dgDataGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_dgDataGrid.Enabled = false;
            this.m_dgDataGrid.ForeColor = System.Drawing.Color.White;
            this.m_dgDataGrid.GridLineColor = System.Drawing.Color.FromArgb(236, 233, 216);
            this.m_dgDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_dgDataGrid.Location = new System.Drawing.Point(0, 0);
            this.m_dgDataGrid.Name = "m_dgDataGrid";
            this.m_dgDataGrid.PreferredColumnWidth = 80;
            this.m_dgDataGrid.RowHeadersVisible = false;
            this.m_dgDataGrid.SelectionBackColor = System.Drawing.Color.FromArgb(127, 127, 127);
            this.m_dgDataGrid.SelectionForeColor = System.Drawing.Color.White;
            this.m_dgDataGrid.Size = new System.Drawing.Size(80, 36);
            this.m_dgDataGrid.TabIndex = 0;
            // 
            // m_ctrlRightsLeft
            // 
            this.m_ctrlRightsLeft.BackColor = System.Drawing.Color.White;
            this.m_ctrlRightsLeft.Controls.Add(this.m_ssRightsLeft);
            this.m_ctrlRightsLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ctrlRightsLeft.Location = new System.Drawing.Point(0, 0);
            this.m_ctrlRightsLeft.Name = "m_ctrlRightsLeft";
            this.m_ctrlRightsLeft.Size = new System.Drawing.Size(80, 364);
            this.m_ctrlRightsLeft.TabIndex = 15;
            // 
            // m_ssRightsLeft
            // 
            this.m_ssRightsLeft.AllowNavigation = false;
            this.m_ssRightsLeft.AllowSorting = false;
            this.m_ssRightsLeft.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_ssRightsLeft.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_ssRightsLeft.CaptionVisible = false;
            this.m_ssRightsLeft.ColumnHeadersVisible = false;
            this.m_ssRightsLeft.DataMember = "";
            this.m_ssRightsLeft.Enabled = false;
            this.m_ssRightsLeft.GridLineColor = System.Drawing.SystemColors.ControlText;
            this.m_ssRightsLeft.HeaderBackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_ssRightsLeft.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ssRightsLeft.Location = new System.Drawing.Point(0, 0);
            this.m_ssRightsLeft.Name = "m_ssRightsLeft";
            this.m_ssRightsLeft.PreferredColumnWidth = 80;
            this.m_ssRightsLeft.ReadOnly = true;
            this.m_ssRightsLeft.RowHeadersVisible = false;
            this.m_ssRightsLeft.Size = new System.Drawing.Size(80, 20);
            this.m_ssRightsLeft.TabIndex = 5;
            this.m_ssRightsLeft.CurrentCellChanged += new System.EventHandler(this.m_ssRightsLeft_CurrentCellChanged);
            // 
            // m_Panel5
            // 
            this.m_Panel5.Controls.Add(this.m_HorzScrollBar);
            this.m_Panel5.Controls.Add(this.m_pnlSpacer);
            this.m_Panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_Panel5.Location = new System.Drawing.Point(0, 364);
            this.m_Panel5.Name = "m_Panel5";
            this.m_Panel5.Size = new System.Drawing.Size(592, 16);
            this.m_Panel5.TabIndex = 12;
            // 
            // m_pnlSpacer
            // 
            this.m_pnlSpacer.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_pnlSpacer.Location = new System.Drawing.Point(576, 0);
            this.m_pnlSpacer.Name = "m_pnlSpacer";
            this.m_pnlSpacer.Size = new System.Drawing.Size(16, 16);
            this.m_pnlSpacer.TabIndex = 11;
            // 
            // FreezePane
            // 
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.Controls.Add(this.m_Panel3);
            this.Name = "FreezePane";
            this.Size = new System.Drawing.Size(594, 382);
            this.m_Panel3.ResumeLayout(false);
            this.m_Panel4.ResumeLayout(false);
            this.m_Panel2.ResumeLayout(false);
            this.m_ctrlRightsTop.ResumeLayout(false);
            this.m_ssRightsTop.EndInit();
            this.m_ctrlRightsCenter.ResumeLayout(false);
            this.m_ssRightsCenter.EndInit();
            this.m_Panel1.ResumeLayout(false);
            this.m_dgDataGrid.EndInit();
            this.m_ctrlRightsLeft.ResumeLayout(false);
            this.m_ssRightsLeft.EndInit();
            this.m_Panel5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion
	}
}
