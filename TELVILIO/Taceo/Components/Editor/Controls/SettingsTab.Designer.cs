using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELVILIO.Taceo.Components.Editor.Components;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
    partial class SettingsTab
    {

        private System.ComponentModel.IContainer components;
        private TELVILIO.Taceo.Components.Editor.Components.SettingsPanel m_SettingsPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
                this.m_SettingsPanel = new TELVILIO.Taceo.Components.Editor.Components.SettingsPanel();
                this.SuspendLayout();
                this.m_SettingsPanel.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
                this.m_SettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.m_SettingsPanel.Location = new System.Drawing.Point(0, 0);
                this.m_SettingsPanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
                this.m_SettingsPanel.Name = "m_SettingsPanel";
                this.m_SettingsPanel.Size = new System.Drawing.Size(300, 300);
                this.m_SettingsPanel.TabIndex = 0;
                this.Controls.Add(m_SettingsPanel);
                this.Name = "SettingsTab";
                this.Size = new System.Drawing.Size(300, 300);
                this.ResumeLayout(false);
        }

        #endregion

    }
}
