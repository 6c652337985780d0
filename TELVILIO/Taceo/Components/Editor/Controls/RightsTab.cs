using System.Collections;
using System.Windows.Forms;

using TELVILIO.Taceo.Components.Editor.Components;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
	/// <summary>
	/// A PermissionsPane tab for one rights schema: a FreezePane showing the schema's compositor,
	/// with the maps that tie the grid's data columns and rows back to the compositor's columns and
	/// rows.
	/// </summary>
	public class RightsTab : TabPage
	{
		private FreezePane			m_FreezePane;
		private RightsCompositor	m_objCompositor;
		private ToolTip				m_ttToolTip;
		private Hashtable			m_htColumns = new Hashtable();
		private Hashtable			m_htRows = new Hashtable();

		public RightsTab()
		{
			InitializeComponent();
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// The compositor whose rows and columns the tab shows.
		/// </summary>
		internal RightsCompositor Compositor
		{
			get { return m_objCompositor; }
			set { m_objCompositor = value; }
		}

		/// <summary>
		/// The schema's name, shown as the tab's caption.
		/// </summary>
		internal string RightName
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		/// <summary>
		/// The pane's tooltip; it shows the full header text of the column under the mouse.
		/// </summary>
		internal ToolTip ToolTip
		{
			get { return m_ttToolTip; }
			set { m_ttToolTip = value; }
		}

		internal bool ReadOnly
		{
			get { return m_FreezePane.ReadOnly; }
			set { m_FreezePane.ReadOnly = value; }
		}

		internal FreezePane FreezePane
		{
			get { return m_FreezePane; }
		}

		/// <summary>
		/// Maps each DataColumn of the grid's table to its RightsCompositor.Column.
		/// </summary>
		internal Hashtable Columns
		{
			get { return m_htColumns; }
		}

		/// <summary>
		/// Maps each element DataRow of the grid's table to its RightsCompositor.Row.
		/// </summary>
		internal Hashtable Rows
		{
			get { return m_htRows; }
		}

		private void RightsTop_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_ttToolTip == null)
				return;

			DataGrid grid = m_FreezePane.RightsTop;
			DataGrid.HitTestInfo hti = grid.HitTest(e.X, e.Y);
			string text = string.Empty;

			if (hti.Type == DataGrid.HitTestType.ColumnHeader && grid.TableStyles.Count > 0
				&& hti.Column >= 0 && hti.Column < grid.TableStyles[0].GridColumnStyles.Count)
				text = grid.TableStyles[0].GridColumnStyles[hti.Column].HeaderText;

			if (m_ttToolTip.GetToolTip(grid) != text)
				m_ttToolTip.SetToolTip(grid, text);
		}

		private void InitializeComponent()
		{
			this.m_FreezePane = new TELVILIO.Taceo.Components.Editor.Components.FreezePane();
			this.SuspendLayout();
			// 
			// m_FreezePane
			// 
			// PermissionsPane keeps the pane 32 pixels smaller than the tab, which leaves a
			// 16-pixel margin on each side.
			this.m_FreezePane.Location = new System.Drawing.Point(16, 16);
			this.m_FreezePane.Name = "m_FreezePane";
			this.m_FreezePane.Size = new System.Drawing.Size(568, 368);
			this.m_FreezePane.TabIndex = 0;
			this.m_FreezePane.RightsTop.MouseMove += new MouseEventHandler(this.RightsTop_MouseMove);
			// 
			// RightsTab
			// 
			this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.Controls.Add(this.m_FreezePane);
			this.Name = "RightsTab";
			this.Size = new System.Drawing.Size(600, 400);
			this.ResumeLayout(false);
		}
	}
}
