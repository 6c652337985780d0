namespace TELVILIO.Taceo.Components.Wizard.Components {
    partial class RightsPanel {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RightsPanel));
            this.m_cbAccessBegins = new System.Windows.Forms.CheckBox();
            this.m_cbAccessEnds = new System.Windows.Forms.CheckBox();
            this.m_dtBeginDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.m_dtBeginTime = new System.Windows.Forms.DateTimePicker();
            this.m_dtEndTime = new System.Windows.Forms.DateTimePicker();
            this.m_cbViewRights = new System.Windows.Forms.CheckBox();
            this.m_cbPrintRights = new System.Windows.Forms.CheckBox();
            this.m_cbExportRights = new System.Windows.Forms.CheckBox();
            this.m_pbViewRights = new System.Windows.Forms.PictureBox();
            this.m_pbPrintRights = new System.Windows.Forms.PictureBox();
            this.m_pbExportRights = new System.Windows.Forms.PictureBox();
            this.m_lblInstructions = new System.Windows.Forms.Label();
            this.m_gbGroup = new System.Windows.Forms.GroupBox();
            this.m_pbTimeline = new System.Windows.Forms.PictureBox();
            this.m_lblTimeline = new System.Windows.Forms.Label();
            this.m_ttToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_lblPageLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbViewRights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbPrintRights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbExportRights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbTimeline)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cbAccessBegins
            // 
            this.m_cbAccessBegins.AccessibleName = "Access Begins";
            this.m_cbAccessBegins.AutoSize = true;
            this.m_cbAccessBegins.BackColor = System.Drawing.Color.Transparent;
            this.m_cbAccessBegins.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbAccessBegins.Location = new System.Drawing.Point(238, 279);
            this.m_cbAccessBegins.Name = "m_cbAccessBegins";
            this.m_cbAccessBegins.Size = new System.Drawing.Size(128, 18);
            this.m_cbAccessBegins.TabIndex = 5;
            this.m_cbAccessBegins.Text = "Access begins on:";
            this.m_cbAccessBegins.UseVisualStyleBackColor = false;
            this.m_cbAccessBegins.CheckedChanged += new System.EventHandler(this.m_cbAccessBegins_CheckedChanged);
            // 
            // m_cbAccessEnds
            // 
            this.m_cbAccessEnds.AccessibleName = "Access Ends";
            this.m_cbAccessEnds.AutoSize = true;
            this.m_cbAccessEnds.BackColor = System.Drawing.Color.Transparent;
            this.m_cbAccessEnds.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbAccessEnds.Location = new System.Drawing.Point(238, 343);
            this.m_cbAccessEnds.Name = "m_cbAccessEnds";
            this.m_cbAccessEnds.Size = new System.Drawing.Size(118, 18);
            this.m_cbAccessEnds.TabIndex = 8;
            this.m_cbAccessEnds.Text = "Access ends on:";
            this.m_cbAccessEnds.UseVisualStyleBackColor = false;
            this.m_cbAccessEnds.CheckedChanged += new System.EventHandler(this.m_cbAccessEnds_CheckedChanged);
            // 
            // m_dtBeginDate
            // 
            this.m_dtBeginDate.AccessibleName = "Access Begins Date";
            this.m_dtBeginDate.Enabled = false;
            this.m_dtBeginDate.Font = new System.Drawing.Font("Arial", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dtBeginDate.Location = new System.Drawing.Point(376, 279);
            this.m_dtBeginDate.Name = "m_dtBeginDate";
            this.m_dtBeginDate.Size = new System.Drawing.Size(224, 19);
            this.m_dtBeginDate.TabIndex = 6;
            this.m_dtBeginDate.ValueChanged += new System.EventHandler(this.m_dtBeginDate_ValueChanged);
            // 
            // m_dtEndDate
            // 
            this.m_dtEndDate.AccessibleName = "Access Ends Date";
            this.m_dtEndDate.Enabled = false;
            this.m_dtEndDate.Font = new System.Drawing.Font("Arial", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dtEndDate.Location = new System.Drawing.Point(376, 343);
            this.m_dtEndDate.Name = "m_dtEndDate";
            this.m_dtEndDate.Size = new System.Drawing.Size(224, 19);
            this.m_dtEndDate.TabIndex = 9;
            this.m_dtEndDate.ValueChanged += new System.EventHandler(this.m_dtEndDate_ValueChanged);
            // 
            // m_dtBeginTime
            // 
            this.m_dtBeginTime.AccessibleName = "Access Begins Time";
            this.m_dtBeginTime.Enabled = false;
            this.m_dtBeginTime.Font = new System.Drawing.Font("Arial", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dtBeginTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dtBeginTime.Location = new System.Drawing.Point(480, 306);
            this.m_dtBeginTime.Name = "m_dtBeginTime";
            this.m_dtBeginTime.ShowUpDown = true;
            this.m_dtBeginTime.Size = new System.Drawing.Size(120, 19);
            this.m_dtBeginTime.TabIndex = 7;
            this.m_dtBeginTime.ValueChanged += new System.EventHandler(this.m_dtBeginTime_ValueChanged);
            // 
            // m_dtEndTime
            // 
            this.m_dtEndTime.AccessibleName = "Access Ends Time";
            this.m_dtEndTime.Enabled = false;
            this.m_dtEndTime.Font = new System.Drawing.Font("Arial", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dtEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dtEndTime.Location = new System.Drawing.Point(480, 370);
            this.m_dtEndTime.Name = "m_dtEndTime";
            this.m_dtEndTime.ShowUpDown = true;
            this.m_dtEndTime.Size = new System.Drawing.Size(120, 19);
            this.m_dtEndTime.TabIndex = 10;
            this.m_dtEndTime.ValueChanged += new System.EventHandler(this.m_dtEndTime_ValueChanged);
            // 
            // m_cbViewRights
            // 
            this.m_cbViewRights.AccessibleName = "View Rights";
            this.m_cbViewRights.AutoSize = true;
            this.m_cbViewRights.BackColor = System.Drawing.Color.Transparent;
            this.m_cbViewRights.Checked = true;
            this.m_cbViewRights.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbViewRights.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbViewRights.Location = new System.Drawing.Point(283, 120);
            this.m_cbViewRights.Name = "m_cbViewRights";
            this.m_cbViewRights.Size = new System.Drawing.Size(268, 32);
            this.m_cbViewRights.TabIndex = 0;
            this.m_cbViewRights.Text = "View Rights - Recipients will be able to view\r\ncontents in the Taceo viewer.";
            this.m_cbViewRights.UseVisualStyleBackColor = false;
            // 
            // m_cbPrintRights
            // 
            this.m_cbPrintRights.AccessibleName = "Print Rights";
            this.m_cbPrintRights.AutoSize = true;
            this.m_cbPrintRights.BackColor = System.Drawing.Color.Transparent;
            this.m_cbPrintRights.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbPrintRights.Location = new System.Drawing.Point(283, 158);
            this.m_cbPrintRights.Name = "m_cbPrintRights";
            this.m_cbPrintRights.Size = new System.Drawing.Size(266, 32);
            this.m_cbPrintRights.TabIndex = 1;
            this.m_cbPrintRights.Text = "Print Rights - Recipients will be able to print\r\ncontents from the Taceo Viewer.";
            this.m_cbPrintRights.UseVisualStyleBackColor = false;
            // 
            // m_cbExportRights
            // 
            this.m_cbExportRights.AccessibleName = "Export Rights";
            this.m_cbExportRights.AutoSize = true;
            this.m_cbExportRights.BackColor = System.Drawing.Color.Transparent;
            this.m_cbExportRights.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cbExportRights.Location = new System.Drawing.Point(283, 196);
            this.m_cbExportRights.Name = "m_cbExportRights";
            this.m_cbExportRights.Size = new System.Drawing.Size(238, 32);
            this.m_cbExportRights.TabIndex = 2;
            this.m_cbExportRights.Text = "Export Rights - Recipients will have full\r\nrights to all files.";
            this.m_cbExportRights.UseVisualStyleBackColor = false;
            // 
            // m_pbViewRights
            // 
            this.m_pbViewRights.AccessibleName = "View Rights Icon";
            this.m_pbViewRights.Image = global::TELVILIO.Taceo.Properties.Resources.WizardViewIcon;
            this.m_pbViewRights.InitialImage = null;
            this.m_pbViewRights.Location = new System.Drawing.Point(238, 125);
            this.m_pbViewRights.Name = "m_pbViewRights";
            this.m_pbViewRights.Size = new System.Drawing.Size(24, 24);
            this.m_pbViewRights.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_pbViewRights.TabIndex = 23;
            this.m_pbViewRights.TabStop = false;
            // 
            // m_pbPrintRights
            // 
            this.m_pbPrintRights.AccessibleName = "Print Rights Icon";
            this.m_pbPrintRights.Image = global::TELVILIO.Taceo.Properties.Resources.WizardPrintIcon;
            this.m_pbPrintRights.Location = new System.Drawing.Point(238, 163);
            this.m_pbPrintRights.Name = "m_pbPrintRights";
            this.m_pbPrintRights.Size = new System.Drawing.Size(24, 24);
            this.m_pbPrintRights.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_pbPrintRights.TabIndex = 24;
            this.m_pbPrintRights.TabStop = false;
            // 
            // m_pbExportRights
            // 
            this.m_pbExportRights.AccessibleName = "Export Rights Icon";
            this.m_pbExportRights.Image = global::TELVILIO.Taceo.Properties.Resources.WizardExportIcon;
            this.m_pbExportRights.Location = new System.Drawing.Point(238, 201);
            this.m_pbExportRights.Name = "m_pbExportRights";
            this.m_pbExportRights.Size = new System.Drawing.Size(24, 24);
            this.m_pbExportRights.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_pbExportRights.TabIndex = 25;
            this.m_pbExportRights.TabStop = false;
            // 
            // m_lblInstructions
            // 
            this.m_lblInstructions.AccessibleName = "Page Instructions Label";
            this.m_lblInstructions.BackColor = System.Drawing.Color.Transparent;
            this.m_lblInstructions.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.m_lblInstructions.Location = new System.Drawing.Point(37, 184);
            this.m_lblInstructions.Name = "m_lblInstructions";
            this.m_lblInstructions.Size = new System.Drawing.Size(138, 205);
            this.m_lblInstructions.TabIndex = 11;
            this.m_lblInstructions.Text = resources.GetString("m_lblInstructions.Text");
            // 
            // m_gbGroup
            // 
            this.m_gbGroup.BackColor = System.Drawing.Color.Transparent;
            this.m_gbGroup.Location = new System.Drawing.Point(224, 234);
            this.m_gbGroup.Name = "m_gbGroup";
            this.m_gbGroup.Size = new System.Drawing.Size(376, 8);
            this.m_gbGroup.TabIndex = 3;
            this.m_gbGroup.TabStop = false;
            // 
            // m_pbTimeline
            // 
            this.m_pbTimeline.AccessibleName = "Timing Rights Icon";
            this.m_pbTimeline.Image = global::TELVILIO.Taceo.Properties.Resources.WizardTimelineIcon;
            this.m_pbTimeline.Location = new System.Drawing.Point(238, 247);
            this.m_pbTimeline.Name = "m_pbTimeline";
            this.m_pbTimeline.Size = new System.Drawing.Size(24, 24);
            this.m_pbTimeline.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_pbTimeline.TabIndex = 27;
            this.m_pbTimeline.TabStop = false;
            // 
            // m_lblTimeline
            // 
            this.m_lblTimeline.AccessibleName = "Timing Rights";
            this.m_lblTimeline.AutoSize = true;
            this.m_lblTimeline.BackColor = System.Drawing.Color.Transparent;
            this.m_lblTimeline.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblTimeline.Location = new System.Drawing.Point(268, 251);
            this.m_lblTimeline.Name = "m_lblTimeline";
            this.m_lblTimeline.Size = new System.Drawing.Size(83, 14);
            this.m_lblTimeline.TabIndex = 4;
            this.m_lblTimeline.Text = "Timing Rights";
            this.m_lblTimeline.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblPageLabel
            // 
            this.m_lblPageLabel.AccessibleName = "";
            this.m_lblPageLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_lblPageLabel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblPageLabel.Location = new System.Drawing.Point(220, 55);
            this.m_lblPageLabel.Name = "m_lblPageLabel";
            this.m_lblPageLabel.Size = new System.Drawing.Size(388, 39);
            this.m_lblPageLabel.TabIndex = 28;
            this.m_lblPageLabel.Text = "Assign Rights";
            this.m_lblPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RightsPanel
            // 
            this.AccessibleName = "Assign Rights Page";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardThree;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.m_lblPageLabel);
            this.Controls.Add(this.m_lblTimeline);
            this.Controls.Add(this.m_pbTimeline);
            this.Controls.Add(this.m_gbGroup);
            this.Controls.Add(this.m_pbExportRights);
            this.Controls.Add(this.m_pbPrintRights);
            this.Controls.Add(this.m_pbViewRights);
            this.Controls.Add(this.m_cbExportRights);
            this.Controls.Add(this.m_cbPrintRights);
            this.Controls.Add(this.m_cbViewRights);
            this.Controls.Add(this.m_dtEndTime);
            this.Controls.Add(this.m_dtBeginTime);
            this.Controls.Add(this.m_lblInstructions);
            this.Controls.Add(this.m_dtEndDate);
            this.Controls.Add(this.m_dtBeginDate);
            this.Controls.Add(this.m_cbAccessEnds);
            this.Controls.Add(this.m_cbAccessBegins);
            this.Name = "RightsPanel";
            this.Size = new System.Drawing.Size(640, 480);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbViewRights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbPrintRights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbExportRights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbTimeline)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.CheckBox m_cbAccessBegins;
        private System.Windows.Forms.CheckBox m_cbAccessEnds;
        private System.Windows.Forms.DateTimePicker m_dtBeginDate;
        private System.Windows.Forms.DateTimePicker m_dtEndDate;
        private System.Windows.Forms.DateTimePicker m_dtBeginTime;
        private System.Windows.Forms.DateTimePicker m_dtEndTime;
        private System.Windows.Forms.CheckBox m_cbViewRights;
        private System.Windows.Forms.CheckBox m_cbPrintRights;
        private System.Windows.Forms.CheckBox m_cbExportRights;
        private System.Windows.Forms.PictureBox m_pbViewRights;
        private System.Windows.Forms.PictureBox m_pbPrintRights;
        private System.Windows.Forms.PictureBox m_pbExportRights;
        private System.Windows.Forms.Label m_lblInstructions;
        private System.Windows.Forms.GroupBox m_gbGroup;
        private System.Windows.Forms.PictureBox m_pbTimeline;
        private System.Windows.Forms.Label m_lblTimeline;
        private System.Windows.Forms.ToolTip m_ttToolTip;
        private System.Windows.Forms.Label m_lblPageLabel;
    }
}
