/*
 * Shows a splash control with the assembly version centred and a four-frame feedback animation
 * below it. Start creates a FeedbackLauncher and runs its Start on a new high-priority thread; the
 * launcher's 250 ms timer calls back into UpdateSplash, which advances a shared tick counter and
 * shows exactly one of four picture boxes. Stop, also called from Dispose, stops the timer, aborts
 * the thread and clears both references so a later Start builds fresh ones.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TELVILIO.Taceo.Helpers;

namespace TELVILIO.Taceo.Components.Splash
{
	public class TaceoSplash : System.Windows.Forms.UserControl
	{
        #region Members

        #region Private

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox m_pbFeedback0;
        private System.Windows.Forms.PictureBox m_pbFeedback1;
        private System.Windows.Forms.PictureBox m_pbFeedback2;
        private System.Windows.Forms.PictureBox m_pbFeedback3;
        private System.Windows.Forms.Label m_lblCopyRight;
        private System.Windows.Forms.Label m_lblVersion;
        private System.Windows.Forms.ImageList m_lstImages;

        private FeedbackLauncher m_objFeedback = null;
        private System.Threading.Thread m_objFeedbackThread = null;

        /// <summary>
        /// Frame counter; -1 so the first UpdateSplash shows frame 0.
        /// </summary>
        private int m_nTick = (-1);

        #endregion

        #endregion

        #region Construction

        public TaceoSplash()
        {
            InitializeComponent();
            
            this.DoubleBuffered = true;

            // Shows the version number of the assembly that defines the runtime type of this
            // control.
            m_lblVersion.Text = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();

            // Replaces the designer images with the image-list entries looked up by key, not by
            // index.
            m_pbFeedback0.Image = m_lstImages.Images["Feedback0"];
            m_pbFeedback1.Image = m_lstImages.Images["Feedback1"];
            m_pbFeedback2.Image = m_lstImages.Images["Feedback2"];
            m_pbFeedback3.Image = m_lstImages.Images["Feedback3"];
        }

        #endregion

        #region Methods

        #region Private

        private void InitializeResources()
        {

        }

        private void InitializeEvents()
        {

        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Example at 450x325 with a 103x16 label: top = 162 - 17 = 145, left = 347 / 2 = 173,
            // so the label sits just above the vertical middle.
            Int32 nTop = this.Height / 2 - (m_lblVersion.Height + 1);
            Int32 nLeft = (this.Width - m_lblVersion.Width) / 2;

            m_lblVersion.Location = new Point(nLeft, nTop);

            nTop = this.Height / 2 + 1;
            // Feedback frames start one pixel below the middle; a 139-wide box gives (450 - 139) /
            // 2 + 8 = 163. All four share one spot, since only one is visible at a time.
            nLeft = (this.Width - m_pbFeedback0.Width) / 2 + 8;

            m_pbFeedback0.Location = new Point(nLeft, nTop);
            m_pbFeedback1.Location = new Point(nLeft, nTop);
            m_pbFeedback2.Location = new Point(nLeft, nTop);
            m_pbFeedback3.Location = new Point(nLeft, nTop);

        }

        internal void Start()
		{
            m_nTick = (-1);

            // Each object is only created when missing, so a second Start while running adds no
            // thread.
            if (m_objFeedback == null)
            {
                m_objFeedback = new FeedbackLauncher();

                if (m_objFeedback == null)
                    return;

                m_objFeedback.UpdateSplash = new UpdateSplash(UpdateSplash);
            }

            if (m_objFeedbackThread == null)
            {
                m_objFeedbackThread = new System.Threading.Thread(new ThreadStart(m_objFeedback.Start));

                if (m_objFeedbackThread == null)
                    return;

                m_objFeedbackThread.Priority = ThreadPriority.Highest;
                m_objFeedbackThread.Start();

            }
        }

        internal void Stop()
        {
            if (m_objFeedback != null)
                m_objFeedback.Stop();

            if (m_objFeedbackThread != null)
                m_objFeedbackThread.Abort();

            // Clearing both lets the next Start build a new launcher with a fresh timer; a stopped
            // launcher has no timer left to start.
            m_objFeedback = null;
            m_objFeedbackThread = null;
        }

        public void UpdateSplash()
        {
            m_nTick++;

            // Wraps 3 back to 0, so frames cycle 0, 1, 2, 3.
            if (m_nTick.Equals(4))
                m_nTick = 0;

            m_pbFeedback0.Visible = m_nTick.Equals(0);
            m_pbFeedback1.Visible = m_nTick.Equals(1);
            m_pbFeedback2.Visible = m_nTick.Equals(2);
            m_pbFeedback3.Visible = m_nTick.Equals(3);
        }

        #endregion

        #region Protected

        protected override void Dispose(bool disposing)
		{		
			// Runs whether or not disposing is true, so the feedback thread is stopped on every
			// disposal path.
			Stop();
			
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaceoSplash));
            this.m_pbFeedback0 = new System.Windows.Forms.PictureBox();
            this.m_pbFeedback1 = new System.Windows.Forms.PictureBox();
            this.m_pbFeedback2 = new System.Windows.Forms.PictureBox();
            this.m_pbFeedback3 = new System.Windows.Forms.PictureBox();
            this.m_lblCopyRight = new System.Windows.Forms.Label();
            this.m_lblVersion = new System.Windows.Forms.Label();
            this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback3)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pbFeedback0
            // 
            this.m_pbFeedback0.BackColor = System.Drawing.Color.Transparent;
            this.m_pbFeedback0.Image = global::TELVILIO.Taceo.Properties.Resources.Feedback0;
            this.m_pbFeedback0.Location = new System.Drawing.Point(143, 175);
            this.m_pbFeedback0.Margin = new System.Windows.Forms.Padding(0);
            this.m_pbFeedback0.Name = "m_pbFeedback0";
            this.m_pbFeedback0.Size = new System.Drawing.Size(139, 44);
            this.m_pbFeedback0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_pbFeedback0.TabIndex = 0;
            this.m_pbFeedback0.TabStop = false;
            // 
            // m_pbFeedback1
            // 
            this.m_pbFeedback1.BackColor = System.Drawing.Color.Transparent;
            this.m_pbFeedback1.Image = global::TELVILIO.Taceo.Properties.Resources.Feedback1;
            this.m_pbFeedback1.Location = new System.Drawing.Point(143, 175);
            this.m_pbFeedback1.Margin = new System.Windows.Forms.Padding(0);
            this.m_pbFeedback1.Name = "m_pbFeedback1";
            this.m_pbFeedback1.Size = new System.Drawing.Size(139, 44);
            this.m_pbFeedback1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_pbFeedback1.TabIndex = 1;
            this.m_pbFeedback1.TabStop = false;
            this.m_pbFeedback1.Visible = false;
            // 
            // m_pbFeedback2
            // 
            this.m_pbFeedback2.BackColor = System.Drawing.Color.Transparent;
            this.m_pbFeedback2.Image = global::TELVILIO.Taceo.Properties.Resources.Feedback2;
            this.m_pbFeedback2.Location = new System.Drawing.Point(143, 175);
            this.m_pbFeedback2.Margin = new System.Windows.Forms.Padding(0);
            this.m_pbFeedback2.Name = "m_pbFeedback2";
            this.m_pbFeedback2.Size = new System.Drawing.Size(139, 44);
            this.m_pbFeedback2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_pbFeedback2.TabIndex = 2;
            this.m_pbFeedback2.TabStop = false;
            this.m_pbFeedback2.Visible = false;
            // 
            // m_pbFeedback3
            // 
            this.m_pbFeedback3.BackColor = System.Drawing.Color.Transparent;
            this.m_pbFeedback3.Image = global::TELVILIO.Taceo.Properties.Resources.Feedback3;
            this.m_pbFeedback3.Location = new System.Drawing.Point(143, 175);
            this.m_pbFeedback3.Margin = new System.Windows.Forms.Padding(0);
            this.m_pbFeedback3.Name = "m_pbFeedback3";
            this.m_pbFeedback3.Size = new System.Drawing.Size(139, 44);
            this.m_pbFeedback3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_pbFeedback3.TabIndex = 3;
            this.m_pbFeedback3.TabStop = false;
            this.m_pbFeedback3.Visible = false;
            // 
            // m_lblCopyRight
            // 
            this.m_lblCopyRight.AutoSize = true;
            this.m_lblCopyRight.BackColor = System.Drawing.Color.Transparent;
            this.m_lblCopyRight.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblCopyRight.Location = new System.Drawing.Point(94, 302);
            this.m_lblCopyRight.Name = "m_lblCopyRight";
            this.m_lblCopyRight.Size = new System.Drawing.Size(341, 12);
            this.m_lblCopyRight.TabIndex = 6;
            this.m_lblCopyRight.Text = "© 2005-2007 by Contoso Labs Ltd. all rights reserved";
            // 
            // m_lblVersion
            // 
            this.m_lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblVersion.AutoSize = true;
            this.m_lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.m_lblVersion.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblVersion.Location = new System.Drawing.Point(162, 138);
            this.m_lblVersion.Name = "m_lblVersion";
            this.m_lblVersion.Size = new System.Drawing.Size(103, 16);
            this.m_lblVersion.TabIndex = 7;
            this.m_lblVersion.Text = "m_lblVersion";
            this.m_lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lstImages
            // 
            this.m_lstImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_lstImages.ImageStream")));
            this.m_lstImages.TransparentColor = System.Drawing.Color.White;
            this.m_lstImages.Images.SetKeyName(0, "Feedback3");
            this.m_lstImages.Images.SetKeyName(1, "Feedback0");
            this.m_lstImages.Images.SetKeyName(2, "Feedback1");
            this.m_lstImages.Images.SetKeyName(3, "Feedback2");
            // 
            // TaceoSplash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardOne;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.m_lblVersion);
            this.Controls.Add(this.m_lblCopyRight);
            this.Controls.Add(this.m_pbFeedback0);
            this.Controls.Add(this.m_pbFeedback1);
            this.Controls.Add(this.m_pbFeedback2);
            this.Controls.Add(this.m_pbFeedback3);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TaceoSplash";
            this.Size = new System.Drawing.Size(450, 325);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbFeedback3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		#endregion
	}

    public class FeedbackLauncher
    {
        private System.Windows.Forms.Timer m_Timer = null;
        private UpdateSplash m_UpdateHandler = null;

        public FeedbackLauncher()
        {
            m_Timer = new System.Windows.Forms.Timer();
            // The timer is enabled here, but Tick has no handler until Start attaches one.
            m_Timer.Enabled = true;
            m_Timer.Interval = 250;
        }

        public UpdateSplash UpdateSplash
        {
            get { return m_UpdateHandler; }
            set { m_UpdateHandler = value; }
        }

        public void Start()
        {
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            m_Timer.Start();
        }

        public void Stop()
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
                m_Timer.Dispose();
                m_Timer = null;
            }
        }

        private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (m_UpdateHandler != null)
                m_UpdateHandler();
        }

    }
}
