/*
 * Hosts one settings panel, docked to fill a tab page with no margin or padding, and exposes that
 * panel to code in the same assembly so callers can fill it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TELVILIO.Taceo.Helpers;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
    public class PermissionsPage : TabPage
    {
        #region Members

        #region Private

        private System.ComponentModel.IContainer components;
        private TELVILIO.Taceo.Components.Editor.Components.SettingsPanel m_SettingsPanel;

        #endregion

        #endregion

        #region Construction

        public PermissionsPage()
        {
            // Creates m_SettingsPanel; until this runs, SettingsPanel returns null.
            InitializeComponent();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Returns the same panel instance added to Controls, so changes made through it show on
        /// the page.
        /// </summary>
        internal TELVILIO.Taceo.Components.Editor.Components.SettingsPanel SettingsPanel
        {
            get { return m_SettingsPanel; }
        }

        #endregion

        #region Methods

        #region Protected

        #region OnDispose

        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here; the base TabPage disposes the panel
            // as a child control.
            if (disposing && components != null)
            { 
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #region Private

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_SettingsPanel = new TELVILIO.Taceo.Components.Editor.Components.SettingsPanel();
            this.SuspendLayout();
            // 
            // m_SettingsPanel
            // 
            this.m_SettingsPanel.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_SettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_SettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.m_SettingsPanel.Name = "m_SettingsPanel";
            this.m_SettingsPanel.Size = new System.Drawing.Size(600, 400);
            this.m_SettingsPanel.TabIndex = 0;
            // 
            // PermissionsPage
            // 
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Padding = new System.Windows.Forms.Padding(0);
            this.Controls.Add(this.m_SettingsPanel);
            this.Name = "RightsPage";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
        
		}

        #endregion

        #endregion

    }
}
