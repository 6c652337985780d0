using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
	/// <summary>
	/// One of FreezePane's grids. It is sized to its whole content, so that it shows no scroll bars
	/// of its own: FreezePane scrolls it by moving it inside a host control.
	/// </summary>
	public class RightsSpreadsheet : System.Windows.Forms.DataGrid
	{
		/// <summary>
		/// Widens each column of the first table style that is narrower than its header text, then
		/// sizes the grid to its content.
		/// </summary>
		internal void ExpandColumns()
		{
			if (TableStyles.Count == 0)
				return;

			foreach (DataGridColumnStyle style in TableStyles[0].GridColumnStyles)
			{
				int width = TextRenderer.MeasureText(style.HeaderText, HeaderFont).Width + 8;
				if (style.Width < width)
					style.Width = width;
			}

			UpdateSize();
		}

		/// <summary>
		/// Sizes the grid to its columns and rows: the sum of the column widths by the column header
		/// plus one row height for each row, and one more for the new-row line.
		/// </summary>
		internal void UpdateSize()
		{
			DataTable table = DataSource as DataTable;
			int width = RowHeadersVisible ? RowHeaderWidth : 0;
			int rowHeight = PreferredRowHeight;

			if (TableStyles.Count > 0)
			{
				rowHeight = TableStyles[0].PreferredRowHeight;
				foreach (DataGridColumnStyle style in TableStyles[0].GridColumnStyles)
					width += style.Width;
			}
			else if (table != null)
				width += table.Columns.Count * PreferredColumnWidth;

			int rows = (table != null) ? table.Rows.Count : 0;
			int height = (rows + 1) * rowHeight;
			if (ColumnHeadersVisible)
				height += HeaderFont.Height + 6;

			Size size = new Size(width + 1, height + 1);
			if (this.Size != size)
				this.Size = size;
		}
	}
}
