/*
 * Builds the first wizard page: InitializeComponent lays out a 640 by 480 panel with a title and
 * two text labels over a stretched background image, then InitializeResources overwrites the
 * designer texts and the accessible name with localized strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalraRio;

namespace TELVILIO.Taceo.Components.Wizard.Components
{
	/// <summary>
	/// First wizard page. Next leads to the Files page; Back here ends the wizard. The designer
	/// texts are placeholders that InitializeResources replaces with localized strings.
	/// </summary>
	public class StartPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Private variables
		/// <summary>
		/// Set only by the wizard constructor; the parameterless constructor leaves it null.
		/// </summary>
		private TaceoWizard m_objWizard;
		private System.Windows.Forms.Label m_lblPageLabel;
		private System.Windows.Forms.Label m_Label1;
		private System.Windows.Forms.Label m_Label2;
		#endregion //End Private Variables.

		#region Constructor
		//Default Constructor of the Panel
		public StartPanel()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because the labels it writes to are created
			// there; called earlier, it would dereference null labels.
			InitializeResources();
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Used by the wizard.
		/// </summary>
		public StartPanel(TaceoWizard wizard)
		{
			m_objWizard = wizard;
			InitializeComponent();
			InitializeResources();
			this.DoubleBuffered = true;
		}

		private void InitializeResources()
		{
			m_lblPageLabel.Text = Blather.String("Wizard_StartPage_Label");
			m_Label1.Text = Blather.String("Wizard_StartPage_Label1");
			m_Label2.Text = Blather.String("Wizard_StartPage_Label2");
			// Replaces the English accessible name that InitializeComponent gives the page.
			this.AccessibleName = Blather.String("Wizard_StartPage_Name");
		}
		#endregion //End Constructor

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.m_lblPageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_lblPageLabel.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblPageLabel.Location = new System.Drawing.Point(222, 183);
			this.m_lblPageLabel.Name = "m_lblPageLabel";
			this.m_lblPageLabel.Size = new System.Drawing.Size(388, 39);
			this.m_lblPageLabel.TabIndex = 0;
			this.m_lblPageLabel.Text = "Welcome to Taceo";
			this.m_lblPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// m_Label1
			//
			this.m_Label1.BackColor = System.Drawing.Color.Transparent;
			this.m_Label1.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.m_Label1.Location = new System.Drawing.Point(222, 232);
			this.m_Label1.Name = "m_Label1";
			this.m_Label1.Size = new System.Drawing.Size(388, 60);
			this.m_Label1.TabIndex = 1;
			this.m_Label1.Text = "This wizard secures your files for the recipients you choose.";
			this.m_Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// m_Label2
			//
			this.m_Label2.BackColor = System.Drawing.Color.Transparent;
			this.m_Label2.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.m_Label2.Location = new System.Drawing.Point(222, 356);
			this.m_Label2.Name = "m_Label2";
			this.m_Label2.Size = new System.Drawing.Size(388, 30);
			this.m_Label2.TabIndex = 2;
			this.m_Label2.Text = "To begin, please click “Next” below.";
			this.m_Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// StartPanel
			//
			this.AccessibleName = "Start Page";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardOne;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.m_lblPageLabel);
			this.Controls.Add(this.m_Label1);
			this.Controls.Add(this.m_Label2);
			this.Name = "StartPanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
