using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
	/// <summary>
	/// A text column whose rows can each be disabled, as DataGridButtonColumn's can: a disabled
	/// row's cell is drawn in the grey text colour and opens no editor.
	/// </summary>
	public class DisabledDataGridTextBoxColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Maps row number to a boxed bool; rows that are absent count as enabled.
		/// </summary>
		protected Hashtable disabled = new Hashtable();

		/// <summary>
		/// Whether the specified row is disabled.
		/// </summary>
		public bool this[int rowNum]
		{
			get
			{
				return (disabled[rowNum] == null) ? false : (bool)disabled[rowNum];
			}
			set
			{
				disabled[rowNum] = value;
				this.Invalidate();
			}
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
			if (this[rowNum])
				return;
			base.Edit(source, rowNum, bounds, readOnly, displayText, cellIsVisible);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			if (this[rowNum])
				foreBrush = SystemBrushes.GrayText;
			base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}
	}
}
