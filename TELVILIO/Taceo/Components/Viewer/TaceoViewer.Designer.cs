namespace TELVILIO.Taceo.Components.Viewer
{
  partial class TaceoViewer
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
      this.m_scContainer1 = new System.Windows.Forms.SplitContainer();
      this.m_scContainer2 = new System.Windows.Forms.SplitContainer();
      this.m_ThumbnailsPane = new TELVILIO.Taceo.Components.Viewer.Components.ThumbnailsPane();
      this.m_PageViewPane = new TELVILIO.Taceo.Components.Viewer.Components.PageViewPane();
      this.m_DocumentsPane = new TELVILIO.Taceo.Components.Viewer.Components.DocumentsPane();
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
      this.m_scContainer1.Location = new System.Drawing.Point(0, 0);
      this.m_scContainer1.Name = "m_scContainer1";
      this.m_scContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // m_scContainer1.Panel1
      // 
      this.m_scContainer1.Panel1.Controls.Add(this.m_scContainer2);
      // 
      // m_scContainer1.Panel2
      // 
      this.m_scContainer1.Panel2.Controls.Add(this.m_DocumentsPane);
      this.m_scContainer1.Size = new System.Drawing.Size(800, 550);
      this.m_scContainer1.SplitterDistance = 340;
      this.m_scContainer1.TabIndex = 0;
      // 
      // m_scContainer2
      // 
      this.m_scContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_scContainer2.Location = new System.Drawing.Point(0, 0);
      this.m_scContainer2.Name = "m_scContainer2";
      // 
      // m_scContainer2.Panel1
      // 
      this.m_scContainer2.Panel1.Controls.Add(this.m_ThumbnailsPane);
      // 
      // m_scContainer2.Panel2
      // 
      this.m_scContainer2.Panel2.Controls.Add(this.m_PageViewPane);
      this.m_scContainer2.Size = new System.Drawing.Size(800, 350);
      this.m_scContainer2.SplitterDistance = 176;
      this.m_scContainer2.TabIndex = 0;
      // 
      // m_ThumbnailsPane
      // 
      this.m_ThumbnailsPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_ThumbnailsPane.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ThumbnailsPane.Location = new System.Drawing.Point(0, 0);
      this.m_ThumbnailsPane.Margin = new System.Windows.Forms.Padding(4);
      this.m_ThumbnailsPane.Name = "m_ThumbnailsPane";
      this.m_ThumbnailsPane.Size = new System.Drawing.Size(173, 350);
      this.m_ThumbnailsPane.TabIndex = 0;
      this.m_ThumbnailsPane.SelectionChanged += new TELVILIO.Taceo.Components.Viewer.Components.PageSelectionChangedEventHandler(this.m_ThumbnailsPane_SelectionChanged);
      // 
      // m_PageViewPane
      // 
      this.m_PageViewPane.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
      this.m_PageViewPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_PageViewPane.Degree = 0D;
      this.m_PageViewPane.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_PageViewPane.Location = new System.Drawing.Point(0, 0);
      this.m_PageViewPane.Name = "m_PageViewPane";
      this.m_PageViewPane.PageMode = TaceoPageMode.Single;
      this.m_PageViewPane.Percent = 100D;
      this.m_PageViewPane.RotationMode = TaceoRotationMode.RotateOff;
      this.m_PageViewPane.Size = new System.Drawing.Size(623, 350);
      this.m_PageViewPane.SizeMode = TaceoSizeMode.Actual;
      this.m_PageViewPane.TabIndex = 0;
      this.m_PageViewPane.PageViewChanged += new TELVILIO.Taceo.Components.Viewer.Components.PageViewChangedEventHandler(this.m_PageViewPane_PageViewChanged);
      // 
      // m_DocumentsPane
      // 
      this.m_DocumentsPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.m_DocumentsPane.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_DocumentsPane.Location = new System.Drawing.Point(0, 0);
      this.m_DocumentsPane.Margin = new System.Windows.Forms.Padding(4);
      this.m_DocumentsPane.Name = "m_DocumentsPane";
      this.m_DocumentsPane.Size = new System.Drawing.Size(800, 196);
      this.m_DocumentsPane.TabIndex = 0;
      this.m_DocumentsPane.SelectionChanged += new TELVILIO.Taceo.Components.Viewer.Components.DocumentSelectionChangedEventHandler(this.m_DocumentsPane_SelectionChanged);
      // 
      // TaceoViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_scContainer1);
      this.Margin = new System.Windows.Forms.Padding(2);
      this.Name = "TaceoViewer";
      this.Size = new System.Drawing.Size(800, 600);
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
