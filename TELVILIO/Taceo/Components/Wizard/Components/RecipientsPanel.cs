using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TELVILIO.Taceo.Core;
using TELVILIO.Taceo.Components.Editor.Components;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Wizard.Components
{
	/// <summary>
	/// Wizard page for the recipients of the "Recipients" rights group, the group the wizard
	/// applies its rights to on Finish. It hosts a MembersPane with its wizard toolbar.
	/// </summary>
	public class RecipientsPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The rights group this page edits; TaceoWizard.ApplySettingsToContainer looks it up by
		/// the same name.
		/// </summary>
		private const string RecipientsGroupName = "Recipients";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Private variables
		private TaceoWizard m_objWizard;
		private CryptoCommand m_objCommand;
		private System.Windows.Forms.Label m_lblPageLabel;
		private System.Windows.Forms.Label m_lblInstructions;
		private MembersPane m_MembersPane;
		#endregion //End Private Variables.

		#region Constructor
		//Default Constructor of the Panel
		public RecipientsPanel()
		{
			InitializeComponent();
			InitializeResources();
			// The members pane shows its wizard toolbar instead of its header and editor toolbar.
			m_MembersPane.InitializeForWizard();
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Used by the wizard, which then hands over its command through SetCommand.
		/// </summary>
		public RecipientsPanel(TaceoWizard wizard)
		{
			m_objWizard = wizard;
			InitializeComponent();
			InitializeResources();
			m_MembersPane.InitializeForWizard();
			this.DoubleBuffered = true;
		}

		private void InitializeResources()
		{
			m_lblPageLabel.Text = Blather.String("Wizard_SelectRecipientsPage_Label");
			m_lblInstructions.AccessibleName = Blather.String("Wizard_SelectRecipientsPage_Instructions_AccessibleName");
			m_lblInstructions.Text = Blather.String("Wizard_SelectRecipientsPage_Instructions");
			this.AccessibleName = Blather.String("Wizard_SelectRecipientsPage_Name");
		}
		#endregion //End Constructor

		/// <summary>
		/// Takes the wizard's command (null lets go of the old one) and lets the members pane edit
		/// the recipients of the command's "Recipients" group, adding the group if the container
		/// has none.
		/// </summary>
		internal void SetCommand(CryptoCommand command)
		{
			m_objCommand = command;

			if (m_objCommand == null || m_objCommand.IsClosed)
			{
				m_MembersPane.ECommand = null;
				return;
			}

			RMCRightsGroupNode root = m_objCommand.Container.pPartitions.pRights;
			RMCRightsGroupNode recipients = root.FindRightsGroup(RecipientsGroupName, true);
			if (recipients == null)
				recipients = root.AffirmRightsGroup(RecipientsGroupName);

			m_MembersPane.ECommand = new EditorCommand(m_objCommand, recipients);
			m_MembersPane.InitializeCommands();
		}

		/// <summary>
		/// Called by the wizard when it closes: detaches the members pane from the command.
		/// </summary>
		internal void CleanUp()
		{
			SetCommand(null);
		}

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
			this.m_lblInstructions = new System.Windows.Forms.Label();
			this.m_MembersPane = new TELVILIO.Taceo.Components.Editor.Components.MembersPane();
			this.SuspendLayout();
			//
			// m_lblPageLabel
			//
			this.m_lblPageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_lblPageLabel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblPageLabel.Location = new System.Drawing.Point(220, 55);
			this.m_lblPageLabel.Name = "m_lblPageLabel";
			this.m_lblPageLabel.Size = new System.Drawing.Size(388, 39);
			this.m_lblPageLabel.TabIndex = 2;
			this.m_lblPageLabel.Text = "Select Recipients";
			this.m_lblPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// m_lblInstructions
			//
			this.m_lblInstructions.AccessibleName = "Page Instructions Label";
			this.m_lblInstructions.BackColor = System.Drawing.Color.Transparent;
			this.m_lblInstructions.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.m_lblInstructions.Location = new System.Drawing.Point(37, 184);
			this.m_lblInstructions.Name = "m_lblInstructions";
			this.m_lblInstructions.Size = new System.Drawing.Size(138, 205);
			this.m_lblInstructions.TabIndex = 1;
			this.m_lblInstructions.Text = "Add the e-mail addresses of the recipients.";
			//
			// m_MembersPane
			//
			this.m_MembersPane.Location = new System.Drawing.Point(238, 110);
			this.m_MembersPane.Name = "m_MembersPane";
			this.m_MembersPane.Size = new System.Drawing.Size(362, 286);
			this.m_MembersPane.TabIndex = 0;
			//
			// RecipientsPanel
			//
			this.AccessibleName = "Select Recipients Page";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardThree;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.m_lblPageLabel);
			this.Controls.Add(this.m_lblInstructions);
			this.Controls.Add(this.m_MembersPane);
			this.Name = "RecipientsPanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
