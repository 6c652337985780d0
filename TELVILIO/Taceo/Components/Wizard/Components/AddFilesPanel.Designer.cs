namespace TELVILIO.Taceo.Components.Wizard.Components
{
    partial class AddFilesPanel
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
			this.m_lblPageLabel = new System.Windows.Forms.Label();
			this.m_Label1 = new System.Windows.Forms.Label();
			this.m_Label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_lblPageLabel
			// 
			this.m_lblPageLabel.AccessibleName = "";
			this.m_lblPageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_lblPageLabel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblPageLabel.Location = new System.Drawing.Point(225, 140);
			this.m_lblPageLabel.Name = "m_lblPageLabel";
			this.m_lblPageLabel.Size = new System.Drawing.Size(378, 110);
			this.m_lblPageLabel.TabIndex = 0;
			this.m_lblPageLabel.Text = "Please wait while Taceo secures your files.";
			this.m_lblPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_Label1
			// 
			this.m_Label1.BackColor = System.Drawing.Color.Transparent;
			this.m_Label1.Location = new System.Drawing.Point(8, 376);
			this.m_Label1.Name = "m_Label1";
			this.m_Label1.Size = new System.Drawing.Size(128, 16);
			this.m_Label1.TabIndex = 2;
			this.m_Label1.Text = "Now printing page: ";
			this.m_Label1.Visible = false;
			// 
			// m_Label2
			// 
			this.m_Label2.BackColor = System.Drawing.Color.Transparent;
			this.m_Label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_Label2.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.m_Label2.Location = new System.Drawing.Point(315, 313);
			this.m_Label2.Name = "m_Label2";
			this.m_Label2.Size = new System.Drawing.Size(215, 32);
			this.m_Label2.TabIndex = 1;
			this.m_Label2.Text = "Securing selected files";
			this.m_Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// AddFilesPanel
			// 
			this.AccessibleName = "Securing Files Page";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardTwo;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.m_Label2);
			this.Controls.Add(this.m_lblPageLabel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Name = "AddFilesPanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblPageLabel;
        private System.Windows.Forms.Label m_Label1;
        private System.Windows.Forms.Label m_Label2;
    }
}
