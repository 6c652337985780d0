namespace TELVILIO.Taceo.Components.Editor.Controls
{
	/// <summary>
	/// The space, in pixels, between a grid cell's edges and the control a column style draws in
	/// it.
	/// </summary>
	public class DataGridColumnStylePadding
	{
		private int m_nLeft;
		private int m_nTop;
		private int m_nRight;
		private int m_nBottom;

		public DataGridColumnStylePadding(int left, int top, int right, int bottom)
		{
			m_nLeft = left;
			m_nTop = top;
			m_nRight = right;
			m_nBottom = bottom;
		}

		public int Left
		{
			get { return m_nLeft; }
		}

		public int Top
		{
			get { return m_nTop; }
		}

		public int Right
		{
			get { return m_nRight; }
		}

		public int Bottom
		{
			get { return m_nBottom; }
		}
	}
}
