namespace TELVILIO.Taceo.Components.Editor.Components
{
	partial class SettingsPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private TELVILIO.Taceo.Controls.PaneLabel m_msMenuBar;
		private System.Windows.Forms.SplitContainer m_scContainer1;
		private System.Windows.Forms.SplitContainer m_scContainer2;
		private MembersPane m_MembersPane;
		private PermissionsPane m_PermissionsPane;
		private TELVILIO.Taceo.Components.Editor.Controls.LODTimelinePanel m_TimelinePane;


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsPanel));
            this.m_scContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_scContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_MembersPane = new TELVILIO.Taceo.Components.Editor.Components.MembersPane();
            this.m_PermissionsPane = new TELVILIO.Taceo.Components.Editor.Components.PermissionsPane();
            this.m_TimelinePane = new TELVILIO.Taceo.Components.Editor.Controls.LODTimelinePanel();
            this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
            this.m_scContainer1.Panel1.SuspendLayout();
            this.m_scContainer1.Panel2.SuspendLayout();
            this.m_scContainer1.SuspendLayout();
            this.m_scContainer2.Panel1.SuspendLayout();
            this.m_scContainer2.Panel2.SuspendLayout();
            this.m_scContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_scContainer1
            // 
            this.m_scContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_scContainer1.Location = new System.Drawing.Point(0, 20);
            this.m_scContainer1.Margin = new System.Windows.Forms.Padding(2);
            this.m_scContainer1.Name = "m_scContainer1";
            this.m_scContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_scContainer1.Panel1
            // 
            this.m_scContainer1.Panel1.Controls.Add(this.m_scContainer2);
            // 
            // m_scContainer1.Panel2
            // 
            this.m_scContainer1.Panel2.Controls.Add(this.m_TimelinePane);
            this.m_scContainer1.Size = new System.Drawing.Size(500, 380);
            this.m_scContainer1.SplitterDistance = 267;
            this.m_scContainer1.SplitterWidth = 3;
            this.m_scContainer1.TabIndex = 1;
            // 
            // m_scContainer2
            // 
            this.m_scContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_scContainer2.Location = new System.Drawing.Point(0, 0);
            this.m_scContainer2.Margin = new System.Windows.Forms.Padding(2);
            this.m_scContainer2.Name = "m_scContainer2";
            // 
            // m_scContainer2.Panel1
            // 
            this.m_scContainer2.Panel1.Controls.Add(this.m_MembersPane);
            // 
            // m_scContainer2.Panel2
            // 
            this.m_scContainer2.Panel2.Controls.Add(this.m_PermissionsPane);
            this.m_scContainer2.Size = new System.Drawing.Size(500, 267);
            this.m_scContainer2.SplitterDistance = 166;
            this.m_scContainer2.SplitterWidth = 3;
            this.m_scContainer2.TabIndex = 2;
            // 
            // m_MembersPane
            // 
            this.m_MembersPane.BackColor = System.Drawing.Color.White;
            this.m_MembersPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_MembersPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_MembersPane.ECommand = null;
            this.m_MembersPane.Enabled = false;
            this.m_MembersPane.Location = new System.Drawing.Point(0, 0);
            this.m_MembersPane.Margin = new System.Windows.Forms.Padding(0);
            this.m_MembersPane.Name = "m_MembersPane";
            this.m_MembersPane.Size = new System.Drawing.Size(166, 267);
            this.m_MembersPane.TabIndex = 3;
            // 
            // m_PermissionsPane
            // 
            this.m_PermissionsPane.BackColor = System.Drawing.Color.White;
            this.m_PermissionsPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_PermissionsPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PermissionsPane.ECommand = null;
            this.m_PermissionsPane.Enabled = false;
            this.m_PermissionsPane.Location = new System.Drawing.Point(0, 0);
            this.m_PermissionsPane.Margin = new System.Windows.Forms.Padding(0);
            this.m_PermissionsPane.Name = "m_PermissionsPane";
            this.m_PermissionsPane.Size = new System.Drawing.Size(331, 267);
            this.m_PermissionsPane.TabIndex = 4;
            // 
            // m_TimelinePane
            // 
            this.m_TimelinePane.BackColor = System.Drawing.Color.White;
            this.m_TimelinePane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_TimelinePane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TimelinePane.Enabled = false;
            this.m_TimelinePane.Location = new System.Drawing.Point(0, 0);
            this.m_TimelinePane.Margin = new System.Windows.Forms.Padding(0);
            this.m_TimelinePane.Name = "m_TimelinePane";
            this.m_TimelinePane.Size = new System.Drawing.Size(500, 110);
            this.m_TimelinePane.TabIndex = 5;
            // 
            // m_msMenuBar
            // 
            this.m_msMenuBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.BackgroundImage")));
            this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_msMenuBar.Icon = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.Icon")));
            this.m_msMenuBar.LabelText = "label1";
            this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
            this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2);
            this.m_msMenuBar.Name = "m_msMenuBar";
            this.m_msMenuBar.Size = new System.Drawing.Size(500, 20);
            this.m_msMenuBar.TabIndex = 0;
            this.m_msMenuBar.TabStop = false;
            // 
            // SettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.Controls.Add(this.m_scContainer1);
            this.Controls.Add(this.m_msMenuBar);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SettingsPanel";
            this.Size = new System.Drawing.Size(500, 400);
            this.m_scContainer1.Panel1.ResumeLayout(false);
            this.m_scContainer1.Panel2.ResumeLayout(false);
            this.m_scContainer1.ResumeLayout(false);
            this.m_scContainer2.Panel1.ResumeLayout(false);
            this.m_scContainer2.Panel2.ResumeLayout(false);
            this.m_scContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
