/*
 * Final wizard page: a 640x480 user control showing a heading and two lines of text over a
 * stretched background image. Both constructors build the controls, enable double buffering and
 * then replace the designer texts and the accessible name with resource strings. Only the second
 * constructor stores the wizard, so the field stays null when the default constructor is used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalraRio;

namespace TELVILIO.Taceo.Components.Wizard.Components
{
	public class FinishPanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Private variables
        private TaceoWizard m_objWizard;
        private System.Windows.Forms.Label m_lblPageLabel;
        private System.Windows.Forms.Label m_Label2;
        private System.Windows.Forms.Label m_Label1;

        #endregion //End Private Variables.

        #region Constructor
        //Default Constructor of the Panel
        public FinishPanel()
		{
			
            InitializeComponent();
			InitializeResources();
            this.DoubleBuffered = true;
        }

        public FinishPanel(TaceoWizard wizard)
        {

            // Stored before the controls are built; the wizard is not used during
            // InitializeComponent or InitializeResources.
            m_objWizard = wizard;
            InitializeComponent();
            InitializeResources();
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Has to run after InitializeComponent, because the labels it writes to are created there
        /// and would otherwise be null.
        /// </summary>
        private void InitializeResources()
        {
            m_lblPageLabel.Text = Blather.String("Wizard_FinishPage_Label");
            m_Label2.Text = Blather.String("Wizard_FinishPage_Label2");
            m_Label1.Text = Blather.String("Wizard_FinishPage_Label1");
            this.AccessibleName = Blather.String("Wizard_FinishPage_Name");
		}
        #endregion //End Constructor
        

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblPageLabel = new System.Windows.Forms.Label();
			this.m_Label2 = new System.Windows.Forms.Label();
			this.m_Label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_lblPageLabel
			// 
			this.m_lblPageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_lblPageLabel.Font = new System.Drawing.Font("Arial", 20.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblPageLabel.Location = new System.Drawing.Point(222, 223);
			this.m_lblPageLabel.Name = "m_lblPageLabel";
			this.m_lblPageLabel.Size = new System.Drawing.Size(388, 39);
			this.m_lblPageLabel.TabIndex = 8;
			this.m_lblPageLabel.Text = "Congratulations!";
			this.m_lblPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_Label2
			// 
			this.m_Label2.BackColor = System.Drawing.Color.Transparent;
			this.m_Label2.Font = new System.Drawing.Font("Arial", 8F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.m_Label2.Location = new System.Drawing.Point(221, 356);
			this.m_Label2.Name = "m_Label2";
			this.m_Label2.Size = new System.Drawing.Size(388, 30);
			this.m_Label2.TabIndex = 7;
			this.m_Label2.Text = "To complete, please click “Finish” below.";
			this.m_Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_Label1
			// 
			this.m_Label1.BackColor = System.Drawing.Color.Transparent;
			this.m_Label1.Font = new System.Drawing.Font("Arial", 8F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.m_Label1.Location = new System.Drawing.Point(222, 262);
			this.m_Label1.Name = "m_Label1";
			this.m_Label1.Size = new System.Drawing.Size(388, 30);
			this.m_Label1.TabIndex = 6;
			this.m_Label1.Text = "Taceo is now ready to secure your selected files.";
			this.m_Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FinishPanel
			// 
			this.AccessibleName = "Finish Page";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = ((System.Drawing.Image)(Properties.Resources.WizardTwo));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.m_lblPageLabel);
			this.Controls.Add(this.m_Label2);
			this.Controls.Add(this.m_Label1);
			this.Name = "FinishPanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);

        }
		#endregion

    }

}
