using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
    /// <summary>
    /// A DataGridColumnStyle that displays a button in its column.
    /// </summary>
    public class DataGridButtonColumn : DataGridColumnStyle
    {
        /// <summary>
        /// ButtonColumnClickHandler is used to allow the hosting application to
        /// subscribe to a click event from a ButtonColumnStyle. This class cannot be inherited.
        /// </summary>
        public delegate void ButtonColumnClickHandler(ButtonColumnEventArgs e);
        /// <summary>
        /// Raised when a DataGridButtonColumn is clicked.
        /// </summary>
        public event ButtonColumnClickHandler Click;

        /// <summary>
        /// The width of this column. Both generally and implementation-specific.
        /// </summary>
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                // Keeps the drawn control as wide as the column, so setting Width also overrides
                // ControlSize.Width.
                base.Width = value;
                m_controlSize.Width = value;
            }
        }

        private System.Drawing.Rectangle m_depressedBounds = new System.Drawing.Rectangle();
        private DataGridColumnStylePadding m_padding;
        private Size m_controlSize;

        /// <summary>
        /// Whether the specified row is disabled.
        /// </summary>
        public bool this[int rowNum]
        {
            get
            {
                // A row never set in the table reads as enabled; only an explicit true disables
                // it.
                return (disabled[rowNum] == null) ? false : (bool)disabled[rowNum];
            }
            set
            {
                disabled[rowNum] = value;
                // Repaints so the greyed or normal look shows at once.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Creates a new DataGridButtonColumn at default width and default control size
        /// </summary>
        public DataGridButtonColumn()
        {
            ControlSize = new Size(80, 14);
            Padding = new DataGridColumnStylePadding(0, 0, 0, 0);

            // Default width is 80 plus left and right padding, so 80 with zero padding. Setting
            // Width copies it back into ControlSize.Width.
            Width = GetPreferredSize(null, null).Width;
        }

        /// <summary>
        /// The padding around the control.
        /// </summary>
        public DataGridColumnStylePadding Padding
        {
            get { return m_padding; }
            set { m_padding = value; }
        }

        public virtual Size ControlSize
        {
            get { return m_controlSize; }
            set { m_controlSize = value; }

        }

        protected override void SetDataGridInColumn(DataGrid value)
        {
            // Unhooks the handlers from the previous grid first, so a column moved between grids
            // does not react to clicks on the old one.
            if (DataGridTableStyle != null)
                if (DataGridTableStyle.DataGrid != null)
                {
                    DataGridTableStyle.DataGrid.MouseDown -= new MouseEventHandler(DataGrid_MouseDown);
                    DataGridTableStyle.DataGrid.MouseUp -= new MouseEventHandler(DataGrid_MouseUp);
                }

            base.SetDataGridInColumn(value);

            // The grid is the one passed in: Mono passes none while the column joins a table style
            // that is not on a grid yet.
            if (value != null)
            {
                value.MouseDown += new MouseEventHandler(DataGrid_MouseDown);
                value.MouseUp += new MouseEventHandler(DataGrid_MouseUp);
            }
        }

        /// <summary>
        /// Paints the control.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            g.FillRectangle(backBrush, bounds);

            Rectangle controlBounds = this.GetControlBounds(bounds);
            System.Windows.Forms.ButtonState state;

            // Only the cell whose bounds match the recorded mouse-down cell is drawn pushed.
            if (m_depressedBounds != Rectangle.Empty)
                if (m_depressedBounds == bounds)
                    state = ButtonState.Pushed;
                else
                    state = ButtonState.Normal;
            else
                state = ButtonState.Normal;

            // A DBNull value is drawn checked and pushed, so it looks different from both true and
            // false.
            if (GetColumnValueAtRow(source, rowNum).Equals(System.DBNull.Value))
            {
                state |= ButtonState.Checked | ButtonState.Pushed;
            }
            else
            {
                // Any other value must be a bool, or the cast throws during paint.
                if ((bool)GetColumnValueAtRow(source, rowNum)) state |= ButtonState.Checked;
            }

            if (this[rowNum]) state |= ButtonState.Inactive;

            System.Windows.Forms.ControlPaint.DrawCheckBox(g, controlBounds, state);
        }

        private void DataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // The grid raises this for every column, so each instance tests the hit for itself.
            DataGrid.HitTestInfo hti = DataGridTableStyle.DataGrid.HitTest(e.X, e.Y);

            // Runs before the cell-type check, so hti.Row can be -1 and looks up a key that is
            // never set, which reads as enabled.
            bool active = !this[hti.Row];
            if ((active) && 
                (e.Button == MouseButtons.Left) && 
                (hti.Type == DataGrid.HitTestType.Cell) && 
                (DataGridTableStyle.GridColumnStyles[hti.Column] is DataGridButtonColumn))
            {
                System.Drawing.Rectangle mousePoint = new System.Drawing.Rectangle(e.X, e.Y, 1, 1);
                System.Drawing.Rectangle cellBounds = DataGridTableStyle.DataGrid.GetCellBounds(hti.Row, hti.Column);
                System.Drawing.Rectangle controlBounds = this.GetControlBounds(cellBounds);

                // did the click occur over this instance?
                if (mousePoint.IntersectsWith(controlBounds))
                {
                    // Records the cell so MouseUp can require the release to happen over the same
                    // cell.
                    m_depressedBounds = cellBounds;
                    // repaint the cell.
                    DataGridTableStyle.DataGrid.Invalidate(cellBounds);
                }
            }
        }

        /// <summary>
        /// Occurs when the DataGrid control's MouseUp event occurs.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        private void DataGrid_MouseUp(object sender, MouseEventArgs e)
        {

            // determine the hit boundaries
            DataGrid.HitTestInfo hti = DataGridTableStyle.DataGrid.HitTest(e.X, e.Y);

            DataTable dt = DataGridTableStyle.DataGrid.DataSource as DataTable;
            // The grid's DataSource must be a DataTable; anything else leaves dt null and throws.
            // The grid column index is compared against table column order, so clicks count only
            // when the two line up and the column name matches MappingName.
            if ((hti.Row < 0) || (hti.Column < 0) 
                || (hti.Column >= dt.Columns.Count)
                || (dt.Columns[hti.Column].ColumnName != this.MappingName))
            {
                if (!m_depressedBounds.Equals(Rectangle.Empty))
                {
                    DataGridTableStyle.DataGrid.Invalidate(m_depressedBounds);
                    m_depressedBounds = Rectangle.Empty;
                }
                return;
            }

            if (!m_depressedBounds.Equals(Rectangle.Empty))
            {
                System.Drawing.Rectangle cellBounds = DataGridTableStyle.DataGrid.GetCellBounds(hti.Row, hti.Column);
                // A press that started in another cell does nothing, but the pressed state is
                // still cleared below.
                if (m_depressedBounds.Equals(cellBounds))
                {
                    System.Drawing.Rectangle mousePoint = new System.Drawing.Rectangle(e.X, e.Y, 1, 1);
                    Rectangle controlBounds = this.GetControlBounds(cellBounds);
                    // did the mouse move outside the button bounds since the mouse went down?
                    if (mousePoint.IntersectsWith(controlBounds))
                    {
                        // toggle the value of bool
                        CurrencyManager _source = (CurrencyManager)this.DataGridTableStyle.DataGrid.BindingContext[DataGridTableStyle.DataGrid.DataSource, DataGridTableStyle.DataGrid.DataMember];
                        
                        // A DBNull value becomes false and the event reports false; otherwise the
                        // value is flipped and the event reports the new value.
                        bool val = false;
                        if (GetColumnValueAtRow(_source, hti.Row) != System.DBNull.Value)
                        {
                            bool b = (bool)GetColumnValueAtRow(_source, hti.Row);
                            val = b = !b;
                            SetColumnValueAtRow(_source, hti.Row, b);
                        }
                        else
                        {
                            val = false;
                            SetColumnValueAtRow(_source, hti.Row, false);
                        }
                        if ((Click != null) && (Click.GetInvocationList().Length > 0))
                        {
                            // throw any external event...
                            Click(new ButtonColumnEventArgs(hti.Row, hti.Column, val));
                        }
                    }
                }
                // Always cleared on a matching release, so a drag-off cancels the press and the
                // cell repaints normal.
                this.m_depressedBounds = System.Drawing.Rectangle.Empty;
                DataGridTableStyle.DataGrid.Invalidate(cellBounds);
            }
        }

        /// <summary>
        /// From bounds of the cell, works out the bounds of the control.
        /// Takes account of padding.
        /// </summary>
        /// <remarks>Does not take account of MinimumWidth or MinimumHeight</remarks>
        /// <param name="cellBounds">The bounds of the cell to fit the button to.</param>
        private Rectangle GetControlBounds(Rectangle cellBounds)
        {
            // The control is anchored at the top-left after padding and is not centred. Right and
            // bottom padding only affect the preferred size.
            Rectangle result = new Rectangle(
                cellBounds.X + this.Padding.Left,
                cellBounds.Y + this.Padding.Top,
                ControlSize.Width,
                ControlSize.Height);
            return result;
        }

        /// <summary>
        /// No in-place editor exists, so Abort, Commit and Edit have nothing to do; values change
        /// only through clicks.
        /// </summary>
        protected override void Abort(int rowNum)
        {
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
        }

        /// <summary>
        /// The minimum height equals the preferred height: control height plus top and bottom
        /// padding, so 14 by default.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return GetPreferredHeight(null, null);
        }

        /// <summary>
        /// Gets the height of a cell in a column.
        /// </summary>
        /// <param name="g">A Graphics.</param>
        /// <param name="value">The value to be shown directly in control.</param>
        /// <returns>The preferred height for a cell that displays value.</returns>
        protected override int GetPreferredHeight(System.Drawing.Graphics g, object value)
        {
            return ControlSize.Height + Padding.Top + Padding.Bottom;
        }

        /// <summary>
        /// Gets the size of a cell in a column. Based on padding and control size.
        /// </summary>
        /// <param name="g">A Graphics used to paint.</param>
        /// <param name="value">The value to be shown directly in control.</param>
        /// <returns>The preferred size for a cell that displays value.</returns>
        protected override Size GetPreferredSize(Graphics g, object value)
        {
            int width;
            int height;

            // For example, size 80x14 with padding 2 on every side gives 84x18.
            width = ControlSize.Width + Padding.Left + Padding.Right;
            height = ControlSize.Height + Padding.Top + Padding.Bottom;
            return new Size(width, height);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // These overloads always paint white background and black foreground, without right
            // alignment.
            Paint(g, bounds, source, rowNum, Brushes.White, Brushes.Black, false);
        }

        /// <summary>
        /// Maps row number to a boxed bool; rows that are absent count as enabled.
        /// </summary>
        protected Hashtable disabled = new Hashtable();
    }
}
