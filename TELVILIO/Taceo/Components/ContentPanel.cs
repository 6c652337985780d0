/*
 * Lays out the main window content: a menu bar at the top, a status bar at the bottom, and a
 * ToolStripContainer filling the rest. The container's top panel holds the main toolbar and the
 * viewer toolbar, and its content panel holds the editor and the viewer. Application-wide state
 * such as the command and the preferences is reached by casting the top-level control to Taceo, so
 * those properties only work once the control sits inside a Taceo window. The constructor builds
 * the layout and then tags each of the container's four tool strip panels with the ToolBarParent
 * value for its edge. Internal accessors expose the bars, editor and viewer to other code.
 */
using System.ComponentModel;
using System.Windows.Forms;

using ZalraRio;

using TELVILIO.Taceo.Components.Editor;
using TELVILIO.Taceo.Components.Viewer;

using TELVILIO.Taceo.Core;

namespace TELVILIO.Taceo.Components
{
	public class ContentPanel : System.Windows.Forms.UserControl
	{
		#region Private Members
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Docked to Fill below the menu bar; its content panel holds the editor and viewer, and
		/// its top panel holds both toolbars.
		/// </summary>
		private System.Windows.Forms.ToolStripContainer m_tcContainer;
		private TELVILIO.Taceo.Components.CommandBars.TaceoMenuBar m_TaceoMenuBar;
		private TELVILIO.Taceo.Components.CommandBars.TaceoToolBar m_TaceoToolBar;
		private TELVILIO.Taceo.Components.CommandBars.TaceoStatusBar m_TaceoStatusBar;
		/// <summary>
		/// Editor and viewer both dock Fill in the same content panel, so they cover the same area.
		/// </summary>
		private TELVILIO.Taceo.Components.Editor.TaceoEditor m_TaceoEditor;
		private TELVILIO.Taceo.Components.Viewer.TaceoViewer m_TaceoViewer;
		private TELVILIO.Taceo.Components.CommandBars.ViewerToolBar m_ViewerToolBar;
		#endregion //End of Private Members

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; on the finalizer path
			// only the base cleanup runs.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //End of Dispose

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tcContainer = new System.Windows.Forms.ToolStripContainer();
			this.m_TaceoToolBar = new TELVILIO.Taceo.Components.CommandBars.TaceoToolBar();
			this.m_TaceoMenuBar = new TELVILIO.Taceo.Components.CommandBars.TaceoMenuBar();
			this.m_TaceoStatusBar = new TELVILIO.Taceo.Components.CommandBars.TaceoStatusBar();
			this.m_ViewerToolBar = new TELVILIO.Taceo.Components.CommandBars.ViewerToolBar();
			this.m_TaceoViewer = new TELVILIO.Taceo.Components.Viewer.TaceoViewer();
			this.m_TaceoEditor = new TELVILIO.Taceo.Components.Editor.TaceoEditor();
			this.m_tcContainer.ContentPanel.SuspendLayout();
			this.m_tcContainer.TopToolStripPanel.SuspendLayout();
			this.m_tcContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tcContainer
			// 
			// 
			// m_tcContainer.ContentPanel
			// 
			this.m_tcContainer.ContentPanel.Controls.Add(this.m_TaceoEditor);
			this.m_tcContainer.ContentPanel.Controls.Add(this.m_TaceoViewer);
			this.m_tcContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(2);
			this.m_tcContainer.ContentPanel.Size = new System.Drawing.Size(640, 383);
			this.m_tcContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tcContainer.Location = new System.Drawing.Point(0, 24);
			this.m_tcContainer.Margin = new System.Windows.Forms.Padding(2);
			this.m_tcContainer.Name = "m_tcContainer";
			this.m_tcContainer.Size = new System.Drawing.Size(640, 433);
			this.m_tcContainer.TabIndex = 7;
			this.m_tcContainer.Text = "m_tcContainer";
			// 
			// m_tcContainer.TopToolStripPanel
			// 
			this.m_tcContainer.TopToolStripPanel.Controls.Add(this.m_TaceoToolBar);
			this.m_tcContainer.TopToolStripPanel.Controls.Add(this.m_ViewerToolBar);
			// 
			// m_TaceoToolBar
			// 
			this.m_TaceoToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.m_TaceoToolBar.Location = new System.Drawing.Point(3, 0);
			this.m_TaceoToolBar.Name = "m_TaceoToolBar";
			this.m_TaceoToolBar.Size = new System.Drawing.Size(297, 25);
			this.m_TaceoToolBar.TabIndex = 1;
			// 
			// m_TaceoMenuBar
			// 
			this.m_TaceoMenuBar.Location = new System.Drawing.Point(0, 0);
			this.m_TaceoMenuBar.Name = "m_TaceoMenuBar";
			this.m_TaceoMenuBar.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
			this.m_TaceoMenuBar.Size = new System.Drawing.Size(640, 24);
			this.m_TaceoMenuBar.TabIndex = 0;
			// 
			// m_TaceoStatusBar
			// 
			this.m_TaceoStatusBar.BackColor = System.Drawing.SystemColors.Control;
			this.m_TaceoStatusBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.m_TaceoStatusBar.Location = new System.Drawing.Point(0, 457);
			this.m_TaceoStatusBar.Name = "m_TaceoStatusBar";
			this.m_TaceoStatusBar.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
			this.m_TaceoStatusBar.Size = new System.Drawing.Size(640, 23);
			this.m_TaceoStatusBar.TabIndex = 2;
			// 
			// m_ViewerToolBar
			// 
			this.m_ViewerToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.m_ViewerToolBar.Location = new System.Drawing.Point(3, 25);
			this.m_ViewerToolBar.Name = "m_ViewerToolBar";
			this.m_ViewerToolBar.Size = new System.Drawing.Size(618, 25);
			this.m_ViewerToolBar.TabIndex = 2;
			// 
			// m_TaceoViewer
			// 
			this.m_TaceoViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TaceoViewer.Location = new System.Drawing.Point(0, 0);
			this.m_TaceoViewer.Margin = new System.Windows.Forms.Padding(2);
			this.m_TaceoViewer.Name = "m_TaceoViewer";
			this.m_TaceoViewer.Size = new System.Drawing.Size(640, 383);
			this.m_TaceoViewer.TabIndex = 0;
			// 
			// m_TaceoEditor
			// 
			this.m_TaceoEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TaceoEditor.Location = new System.Drawing.Point(0, 0);
			this.m_TaceoEditor.Margin = new System.Windows.Forms.Padding(2);
			this.m_TaceoEditor.Name = "m_TaceoEditor";
			this.m_TaceoEditor.Size = new System.Drawing.Size(640, 383);
			this.m_TaceoEditor.TabIndex = 1;
			// 
			// ContentPanel
			// 
			this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.Controls.Add(this.m_tcContainer);
			this.Controls.Add(this.m_TaceoStatusBar);
			this.Controls.Add(this.m_TaceoMenuBar);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MinimumSize = new System.Drawing.Size(452, 331);
			this.Name = "ContentPanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.m_tcContainer.ContentPanel.ResumeLayout(false);
			this.m_tcContainer.TopToolStripPanel.ResumeLayout(false);
			this.m_tcContainer.TopToolStripPanel.PerformLayout();
			this.m_tcContainer.ResumeLayout(false);
			this.m_tcContainer.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Returns null while the control has no parent window, and the cast throws
        /// InvalidCastException if the top-level control is some other form type.
        /// </summary>
        internal Taceo Taceo
        {
            get
            {
                return (Taceo)this.TopLevelControl;
            }
        }

        /// <summary>
        /// Reads through the Taceo property, so it throws NullReferenceException when the panel is
        /// not yet hosted in a Taceo window.
        /// </summary>
        internal CryptoCommand Command
        {
            get
            {
                return this.Taceo.Command;
            }
        }

        /// <summary>
        /// Same hosting requirement as Command: fails before the panel is placed in a Taceo window.
        /// </summary>
        internal TaceoPrefs Preferances
        {
            get
            {
                return this.Taceo.Preferances;
            }
        }

		#region Constructor
		public ContentPanel()
		{
			// Init
            InitializeComponent();

            // Initialize the different controls.
            InitializeResources();
            // InitializeResources and InitializeEvents have empty bodies, so these calls do
            // nothing.
            InitializeEvents();
            this.DoubleBuffered = true;
            // Each panel's Tag records which edge it belongs to, so a ToolBarParent value can be
            // read from whichever panel a toolbar sits in.
            this.m_tcContainer.TopToolStripPanel.Tag = ToolBarParent.TOP;
            this.m_tcContainer.BottomToolStripPanel.Tag = ToolBarParent.BOTTOM;
            this.m_tcContainer.LeftToolStripPanel.Tag = ToolBarParent.LEFT;
            this.m_tcContainer.RightToolStripPanel.Tag = ToolBarParent.RIGHT;

		}
        #endregion //End of Constructor

        #region Methods and Event Handlers

        /// <summary>
        /// Initialize all resources on the controls.
        /// </summary>
        private void InitializeResources()
        {
        }

        /// <summary>
        /// Initialize events on the controls.
        /// </summary>
        private void InitializeEvents()
        {
        }

        /// <summary>
        /// Initializes the view after adding the user controls.
        /// </summary>
        private void InitializeView()
        {
        }

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        internal void RefreshView()
        {
        }
        #endregion

        #region Child Controls
        /// <summary>
        /// These getters return the designer-created children directly, without copying.
        /// </summary>
        internal TELVILIO.Taceo.Components.CommandBars.TaceoMenuBar TaceoMenuBar
        {
            get { return this.m_TaceoMenuBar; }
        }
        internal ToolStripContainer ToolStripContainer
        {
            get { return this.m_tcContainer; }
        }
        internal TELVILIO.Taceo.Components.CommandBars.TaceoToolBar TaceoToolBar
        {
            get { return this.m_TaceoToolBar; }
        }
   
        internal TELVILIO.Taceo.Components.CommandBars.ViewerToolBar ViewerToolBar
        {
            get { return this.m_ViewerToolBar; }
        }
        internal TELVILIO.Taceo.Components.CommandBars.TaceoStatusBar TaceoStatusBar
        {
            get { return this.m_TaceoStatusBar; }
        }
        internal TELVILIO.Taceo.Components.Editor.TaceoEditor Editor
        {
            get { return this.m_TaceoEditor; }
        }
        internal TELVILIO.Taceo.Components.Viewer.TaceoViewer Viewer
        {
            get { return this.m_TaceoViewer; }
        }
        #endregion
	}

}
