using System;
using System.Drawing;
using System.Windows.Forms;
using ZalraRio;
using TELVILIO.Taceo.Components.Dialogs.Controls;

namespace TELVILIO.Taceo.Dialogs
{
	/// <summary>
	/// The Tools / Options dialog: a list of preference pages on the left and the selected page on
	/// the right. OK writes every page back into the preferences and saves them through PrefMgr;
	/// Cancel keeps the preferences as they were.
	/// </summary>
	public class OptionsDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox m_lbPages;
		private System.Windows.Forms.Panel m_pnlPage;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
		private System.ComponentModel.Container components = null;

		private PreferencePanel[]	m_aPanels;
		private PreferencePanel		m_objCurrentPanel;
		private bool				m_bIgnoreSelection;

		/// <summary>
		/// Opens on the page whose PanelName is startPage (case is ignored), or on the first page when
		/// no page has that name, as for an empty string.
		/// </summary>
		public OptionsDialog(string startPage)
		{
			InitializeComponent();

			this.Text			= Blather.String("OptionsDialogCaption");
			m_btnOK.Text		= Blather.String("OK");
			m_btnCancel.Text	= Blather.String("Cancel");

			m_aPanels = new PreferencePanel[] { new FilesPreferencePanel(), new AdvancedPreferencePanel() };

			int startIndex = 0;
			for (int i = 0; i < m_aPanels.Length; i++)
			{
				m_aPanels[i].Dock = DockStyle.Fill;
				m_aPanels[i].Visible = false;
				m_pnlPage.Controls.Add(m_aPanels[i]);
				m_lbPages.Items.Add(m_aPanels[i].PanelName);

				if (startPage != null && string.Compare(m_aPanels[i].PanelName, startPage, true) == 0)
					startIndex = i;
			}

			m_lbPages.SelectedIndex = startIndex;
		}

		/// <summary>
		/// Shows the selected page, unless the current page refuses to be left: then its reason is
		/// shown and the selection goes back.
		/// </summary>
		private void m_lbPages_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreSelection || m_lbPages.SelectedIndex < 0)
				return;

			if (m_objCurrentPanel != null && !m_objCurrentPanel.CanChangePage)
			{
				MessageManager.Notify(this, m_objCurrentPanel.NoChangeReason);

				m_bIgnoreSelection = true;
				m_lbPages.SelectedIndex = Array.IndexOf(m_aPanels, m_objCurrentPanel);
				m_bIgnoreSelection = false;
				return;
			}

			if (m_objCurrentPanel != null)
				m_objCurrentPanel.Visible = false;

			m_objCurrentPanel = m_aPanels[m_lbPages.SelectedIndex];
			m_objCurrentPanel.Visible = true;
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			if (m_objCurrentPanel != null && !m_objCurrentPanel.CanChangePage)
			{
				MessageManager.Notify(this, m_objCurrentPanel.NoChangeReason);
				return;
			}

			foreach (PreferencePanel panel in m_aPanels)
				panel.WriteBackPreferences();

			PrefMgr.pSingle.SavePrefs();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lbPages = new System.Windows.Forms.ListBox();
			this.m_pnlPage = new System.Windows.Forms.Panel();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lbPages
			// 
			this.m_lbPages.IntegralHeight = false;
			this.m_lbPages.Location = new System.Drawing.Point(8, 8);
			this.m_lbPages.Name = "m_lbPages";
			this.m_lbPages.Size = new System.Drawing.Size(128, 375);
			this.m_lbPages.TabIndex = 0;
			this.m_lbPages.SelectedIndexChanged += new System.EventHandler(this.m_lbPages_SelectedIndexChanged);
			// 
			// m_pnlPage
			// 
			// PreferencePanel's designer size is 325 x 375.
			this.m_pnlPage.Location = new System.Drawing.Point(144, 8);
			this.m_pnlPage.Name = "m_pnlPage";
			this.m_pnlPage.Size = new System.Drawing.Size(325, 375);
			this.m_pnlPage.TabIndex = 1;
			// 
			// m_btnOK
			// 
			this.m_btnOK.Location = new System.Drawing.Point(313, 391);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 2;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(394, 391);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// OptionsDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(477, 423);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_pnlPage);
			this.Controls.Add(this.m_lbPages);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
