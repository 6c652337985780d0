namespace TELVILIO.Taceo.Components.Viewer.Components
{
    partial class ThumbnailsPane
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThumbnailsPane));
            this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
            this.m_lvView = new System.Windows.Forms.ListView();
            this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
            this.m_cmMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // m_msMenuBar
            // 
            this.m_msMenuBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.BackgroundImage")));
            this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_msMenuBar.Icon = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.Icon")));
            this.m_msMenuBar.LabelText = "Thumbnails";
            this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
            this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_msMenuBar.Name = "m_msMenuBar";
            this.m_msMenuBar.Size = new System.Drawing.Size(246, 20);
            this.m_msMenuBar.TabIndex = 0;
            this.m_msMenuBar.TabStop = false;
            // 
            // m_lvView
            // 
            this.m_lvView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvView.HideSelection = false;
            this.m_lvView.LargeImageList = this.m_lstImages;
            this.m_lvView.Location = new System.Drawing.Point(0, 20);
            this.m_lvView.MultiSelect = false;
            this.m_lvView.Name = "m_lvView";
            this.m_lvView.Size = new System.Drawing.Size(246, 276);
            this.m_lvView.TabIndex = 1;
            this.m_lvView.UseCompatibleStateImageBehavior = false;
            this.m_lvView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_lvView_MouseClick);
            this.m_lvView.SelectedIndexChanged += new System.EventHandler(this.m_lvView_SelectedIndexChanged);
            // 
            // m_lstImages
            // 
            this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
            this.m_lstImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_cmMenu
            // 
            this.m_cmMenu.Name = "m_cmMenu";
            this.m_cmMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // ThumbnailsPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.m_lvView);
            this.Controls.Add(this.m_msMenuBar);
            this.Name = "ThumbnailsPane";
            this.Size = new System.Drawing.Size(246, 296);
            this.ResumeLayout(false);

        }

        #endregion

        private TELVILIO.Taceo.Controls.PaneLabel m_msMenuBar;
        private System.Windows.Forms.ListView m_lvView;
        private System.Windows.Forms.ImageList m_lstImages;
        private System.Windows.Forms.ContextMenuStrip m_cmMenu;
    }
}
