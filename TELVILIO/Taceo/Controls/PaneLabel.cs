namespace TELVILIO.Taceo.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The title strip along the top of a pane: the background image, then Icon at the left and
	/// LabelText beside it. The strip draws both itself, so a double-click anywhere on it reaches
	/// its own DoubleClick, which the editor and viewer use to maximize and restore the pane.
	/// </summary>
	public class PaneLabel : Control
	{
		private Image m_imgIcon = null;
		private string m_sLabelText = string.Empty;

		public PaneLabel()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public Image Icon
		{
			get
			{
				return m_imgIcon;
			}
			set
			{
				m_imgIcon = value;
				this.Invalidate();
			}
		}

		public string LabelText
		{
			get
			{
				return m_sLabelText;
			}
			set
			{
				m_sLabelText = (value == null) ? string.Empty : value;
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			int nLeft = this.Padding.Left + 2;
			if (m_imgIcon != null)
			{
				int nTop = (this.Height - m_imgIcon.Height) / 2;
				e.Graphics.DrawImage(m_imgIcon, nLeft, nTop, m_imgIcon.Width, m_imgIcon.Height);
				nLeft += m_imgIcon.Width + 2;
			}

			Rectangle rcText = new Rectangle(nLeft, 0, Math.Max(0, this.Width - nLeft), this.Height);
			TextRenderer.DrawText(e.Graphics, m_sLabelText, this.Font, rcText, this.ForeColor,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
		}
	}
}
