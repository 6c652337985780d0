/*
 * A dialog that lists certificate bundles, shows the details of the selected one, and lets the
 * user import or export keyring files, delete bundles and edit a bundle's nickname.
 * PopulateListBox fills the list from CertBundle.AllCertBundlesAvailable(), and selecting an entry
 * drives the detail fields through m_lstCertificates_SelectedIndexChanged. Delete key, Remove
 * button, import, export and the name box all act on the selected CertBundle. LastCertPath carries
 * the last-used folder between the import and export file dialogs. Closing refreshes the
 * CertAddressBook singleton so its contacts match the bundles as they are after the dialog's
 * changes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	public class CertDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 virtual-key code of the Escape key, checked in ProcessCmdKey.
		/// </summary>
		public const int VK_ESCAPE = 0x1B;

		private System.Windows.Forms.GroupBox m_grpCertificate;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnImport;
		private System.Windows.Forms.Button m_btnExport;
		private System.Windows.Forms.TextBox m_txtEmail;
		private System.Windows.Forms.Label m_lblEmail;
		private System.Windows.Forms.TextBox m_txtName;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.TextBox m_txtKey;
		private System.Windows.Forms.Label m_lblKey;
		private System.Windows.Forms.TextBox m_txtSeen;
		private System.Windows.Forms.Label m_lblSeen;
		private System.Windows.Forms.TextBox m_txtUpdated;
		private System.Windows.Forms.Label m_lblUpdated;
		private System.Windows.Forms.Button m_btnRemove;
		private System.Windows.Forms.ListBox m_lstCertificates;
		private System.Windows.Forms.GroupBox m_grpCertificates;
		private System.ComponentModel.Container components = null;

		private string LastCertPath
		{
			// Falls back lazily to the user's Personal folder when no folder has been remembered
			// yet.
			get
			{
				if (m_strLastCertPath.Equals(""))
				{
					m_strLastCertPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
				return m_strLastCertPath;
			}
			set
			{
				// An empty value is ignored, so an earlier remembered folder is kept.
				if (!value.Equals(""))
				{
					m_strLastCertPath = value;
				}
			}
		}
		private string m_strLastCertPath = "";

		public CertDialog()
		{
			// The controls must exist before BlatherStrings sets their text and PopulateListBox
			// fills the list.
			InitializeComponent();

			BlatherStrings();

			//
			// Setup our List box
			//
			PopulateListBox();
		}

		/// <summary>
		/// Replaces the designer placeholder captions with strings looked up by key. The details
		/// group caption is not set here, because the selection handler sets it to the selected
		/// bundle.
		/// </summary>
		public void BlatherStrings()
		{
			Text = Blather.String("CertDialogTitle");
			m_lblName.Text = Blather.String("CertDialogNickName");
			m_lblEmail.Text = Blather.String("CertDialogEmail");
			m_lblUpdated.Text = Blather.String("CertDialogLastUpdated");
			m_lblSeen.Text = Blather.String("CertDialogLastSeen");
			m_lblKey.Text = Blather.String("CertDialogPublicKey");
			m_grpCertificates.Text = Blather.String("CertDialogCertsInAddressBook");
			m_btnClose.Text = Blather.String("CloseButton");
			m_btnImport.Text = Blather.String("CertDialogImportButton");
			m_btnExport.Text = Blather.String("CertDialogExportButton");
			m_btnRemove.Text = Blather.String("CertDialogDeleteButton");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertDialog));
			this.m_grpCertificate = new System.Windows.Forms.GroupBox();
			this.m_btnRemove = new System.Windows.Forms.Button();
			this.m_txtSeen = new System.Windows.Forms.TextBox();
			this.m_lblSeen = new System.Windows.Forms.Label();
			this.m_txtUpdated = new System.Windows.Forms.TextBox();
			this.m_lblUpdated = new System.Windows.Forms.Label();
			this.m_lblKey = new System.Windows.Forms.Label();
			this.m_txtKey = new System.Windows.Forms.TextBox();
			this.m_txtEmail = new System.Windows.Forms.TextBox();
			this.m_lblEmail = new System.Windows.Forms.Label();
			this.m_txtName = new System.Windows.Forms.TextBox();
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.m_btnImport = new System.Windows.Forms.Button();
			this.m_btnExport = new System.Windows.Forms.Button();
			this.m_lstCertificates = new System.Windows.Forms.ListBox();
			this.m_grpCertificates = new System.Windows.Forms.GroupBox();
			this.m_grpCertificate.SuspendLayout();
			this.m_grpCertificates.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_grpCertificate
			// 
			this.m_grpCertificate.Controls.Add(this.m_btnRemove);
			this.m_grpCertificate.Controls.Add(this.m_txtSeen);
			this.m_grpCertificate.Controls.Add(this.m_lblSeen);
			this.m_grpCertificate.Controls.Add(this.m_txtUpdated);
			this.m_grpCertificate.Controls.Add(this.m_lblUpdated);
			this.m_grpCertificate.Controls.Add(this.m_lblKey);
			this.m_grpCertificate.Controls.Add(this.m_txtKey);
			this.m_grpCertificate.Controls.Add(this.m_txtEmail);
			this.m_grpCertificate.Controls.Add(this.m_lblEmail);
			this.m_grpCertificate.Controls.Add(this.m_txtName);
			this.m_grpCertificate.Controls.Add(this.m_lblName);
			this.m_grpCertificate.Location = new System.Drawing.Point(280, 32);
			this.m_grpCertificate.Name = "m_grpCertificate";
			this.m_grpCertificate.Size = new System.Drawing.Size(384, 280);
			this.m_grpCertificate.TabIndex = 0;
			this.m_grpCertificate.TabStop = false;
			this.m_grpCertificate.Text = "m_grpCertificate";
			// 
			// m_btnRemove
			// 
			this.m_btnRemove.Location = new System.Drawing.Point(112, 248);
			this.m_btnRemove.Name = "m_btnRemove";
			this.m_btnRemove.Size = new System.Drawing.Size(160, 23);
			this.m_btnRemove.TabIndex = 24;
			this.m_btnRemove.Text = "m_btnRemove";
			this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
			// 
			// m_txtSeen
			// 
			this.m_txtSeen.Location = new System.Drawing.Point(272, 96);
			this.m_txtSeen.Name = "m_txtSeen";
			this.m_txtSeen.ReadOnly = true;
			this.m_txtSeen.Size = new System.Drawing.Size(80, 20);
			this.m_txtSeen.TabIndex = 23;
			this.m_txtSeen.TabStop = false;
			// 
			// m_lblSeen
			// 
			this.m_lblSeen.Location = new System.Drawing.Point(192, 96);
			this.m_lblSeen.Name = "m_lblSeen";
			this.m_lblSeen.Size = new System.Drawing.Size(80, 16);
			this.m_lblSeen.TabIndex = 22;
			this.m_lblSeen.Text = "m_lblSeen";
			this.m_lblSeen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_txtUpdated
			// 
			this.m_txtUpdated.Location = new System.Drawing.Point(104, 96);
			this.m_txtUpdated.Name = "m_txtUpdated";
			this.m_txtUpdated.ReadOnly = true;
			this.m_txtUpdated.Size = new System.Drawing.Size(80, 20);
			this.m_txtUpdated.TabIndex = 21;
			this.m_txtUpdated.TabStop = false;
			// 
			// m_lblUpdated
			// 
			this.m_lblUpdated.Location = new System.Drawing.Point(16, 96);
			this.m_lblUpdated.Name = "m_lblUpdated";
			this.m_lblUpdated.Size = new System.Drawing.Size(80, 16);
			this.m_lblUpdated.TabIndex = 20;
			this.m_lblUpdated.Text = "m_lblUpdated";
			this.m_lblUpdated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblKey
			// 
			this.m_lblKey.Location = new System.Drawing.Point(16, 140);
			this.m_lblKey.Name = "m_lblKey";
			this.m_lblKey.Size = new System.Drawing.Size(100, 16);
			this.m_lblKey.TabIndex = 18;
			this.m_lblKey.Text = "m_lblKey";
			this.m_lblKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_txtKey
			// 
			this.m_txtKey.Location = new System.Drawing.Point(16, 164);
			this.m_txtKey.Multiline = true;
			this.m_txtKey.Name = "m_txtKey";
			this.m_txtKey.ReadOnly = true;
			this.m_txtKey.Size = new System.Drawing.Size(352, 72);
			this.m_txtKey.TabIndex = 17;
			this.m_txtKey.TabStop = false;
			// 
			// m_txtEmail
			// 
			this.m_txtEmail.Location = new System.Drawing.Point(120, 56);
			this.m_txtEmail.Name = "m_txtEmail";
			this.m_txtEmail.ReadOnly = true;
			this.m_txtEmail.Size = new System.Drawing.Size(248, 20);
			this.m_txtEmail.TabIndex = 15;
			this.m_txtEmail.TabStop = false;
			// 
			// m_lblEmail
			// 
			this.m_lblEmail.Location = new System.Drawing.Point(16, 56);
			this.m_lblEmail.Name = "m_lblEmail";
			this.m_lblEmail.Size = new System.Drawing.Size(84, 16);
			this.m_lblEmail.TabIndex = 14;
			this.m_lblEmail.Text = "m_lblEmail";
			this.m_lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_txtName
			// 
			this.m_txtName.Location = new System.Drawing.Point(120, 24);
			this.m_txtName.Name = "m_txtName";
			this.m_txtName.Size = new System.Drawing.Size(248, 20);
			this.m_txtName.TabIndex = 13;
			this.m_txtName.Leave += new System.EventHandler(this.m_txtName_Leave);
			// 
			// m_lblName
			// 
			this.m_lblName.Location = new System.Drawing.Point(16, 24);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new System.Drawing.Size(84, 16);
			this.m_lblName.TabIndex = 12;
			this.m_lblName.Text = "m_lblName";
			this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_btnClose
			// 
			this.m_btnClose.Location = new System.Drawing.Point(589, 322);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(75, 23);
			this.m_btnClose.TabIndex = 1;
			this.m_btnClose.Text = "m_btnClose";
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnImport
			// 
			this.m_btnImport.Location = new System.Drawing.Point(6, 248);
			this.m_btnImport.Name = "m_btnImport";
			this.m_btnImport.Size = new System.Drawing.Size(112, 23);
			this.m_btnImport.TabIndex = 3;
			this.m_btnImport.Text = "m_btnImport";
			this.m_btnImport.Click += new System.EventHandler(this.m_btnImport_Click);
			// 
			// m_btnExport
			// 
			this.m_btnExport.Location = new System.Drawing.Point(148, 248);
			this.m_btnExport.Name = "m_btnExport";
			this.m_btnExport.Size = new System.Drawing.Size(112, 23);
			this.m_btnExport.TabIndex = 4;
			this.m_btnExport.Text = "m_btnExport";
			this.m_btnExport.Click += new System.EventHandler(this.m_btnExport_Click);
			// 
			// m_lstCertificates
			// 
			this.m_lstCertificates.BackColor = System.Drawing.Color.White;
			this.m_lstCertificates.Location = new System.Drawing.Point(6, 24);
			this.m_lstCertificates.Name = "m_lstCertificates";
			this.m_lstCertificates.Size = new System.Drawing.Size(254, 212);
			this.m_lstCertificates.Sorted = true;
			this.m_lstCertificates.TabIndex = 8;
			this.m_lstCertificates.SelectedIndexChanged += new System.EventHandler(this.m_lstCertificates_SelectedIndexChanged);
			this.m_lstCertificates.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_lstCertificates_KeyUp);
			// 
			// m_grpCertificates
			// 
			this.m_grpCertificates.Controls.Add(this.m_lstCertificates);
			this.m_grpCertificates.Controls.Add(this.m_btnImport);
			this.m_grpCertificates.Controls.Add(this.m_btnExport);
			this.m_grpCertificates.Location = new System.Drawing.Point(8, 32);
			this.m_grpCertificates.Name = "m_grpCertificates";
			this.m_grpCertificates.Size = new System.Drawing.Size(266, 280);
			this.m_grpCertificates.TabIndex = 9;
			this.m_grpCertificates.TabStop = false;
			this.m_grpCertificates.Text = "m_grpCertificates";
			// 
			// CertDialog
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(680, 357);
			this.Controls.Add(this.m_grpCertificates);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_grpCertificate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "CertDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CertDialog";
			this.m_grpCertificate.ResumeLayout(false);
			this.m_grpCertificate.PerformLayout();
			this.m_grpCertificates.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		//////////////////////////////////////
		//
		// Protected methods
		//
		//////////////////////////////////////

		protected void PopulateListBox()
		{
			// Only bundles holding at least one certificate are listed. The list box is sorted, so
			// entries appear in the order of their ToString text rather than the order they were
			// fetched.
			m_lstCertificates.Items.Clear();
			m_lstCertificates.BeginUpdate();
			CertBundle[] bundles = CertBundle.AllCertBundlesAvailable();
			foreach (CertBundle bundle in bundles)
			{
				if (bundle.pCertList.Count > 0)
				{
					m_lstCertificates.Items.Add(bundle);
				}
			}
			m_lstCertificates.EndUpdate();
			if (m_lstCertificates.Items.Count > 0)
			{
				m_lstCertificates.SelectedIndex = 0;
			}
			else
			{
				// Setting SelectedIndex fires the handler on its own, but an empty list gets no
				// selection, so the handler is called directly to hide the details group.
				m_lstCertificates_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}


		private void m_lstCertificates_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData.Equals(Keys.Delete))
			{
				// Picks the item to select once the current one is gone. Example with three items:
				// deleting index 2 selects index 1. Deleting index 0 selects index 1, which
				// becomes index 0 after removal. Deleting the only item, or pressing Delete with
				// nothing selected, gives -1.
				int x = m_lstCertificates.SelectedIndex;
				if (0 < x)
				{
					x -= 1;
				}
				else if ((0 == x) && (1 < m_lstCertificates.Items.Count))
				{
					x = 1;
				}
				else
				{
					x = -1;
				}
				object item = m_lstCertificates.SelectedItem;
				CertBundle bundle = (item as CertBundle);
				// Nothing happens without a selected bundle or when the user declines the
				// confirmation.
				if ((bundle == null) || (DialogResult.No == MessageManager.Confirm(Parent, Blather.String("AreYouSureDialogCaption"), Blather.String("AreYouSureDialogMessage"))))
				{
					return;
				}
				if (!ZalraRio.CertBundle.RemoveCertBundle(bundle.pEmailAddr))
				{
					MessageManager.Error(this, Blather.String("CertDialogRemoveFailure"));
					return;
				}
				// The selection is moved before the item is removed, so the removed item is no
				// longer selected when it leaves the list.
				m_lstCertificates.SelectedIndex = x;
				m_lstCertificates.Items.Remove(item);
			}
		}

		private void m_lstCertificates_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CertBundle bundle = (m_lstCertificates.SelectedItem as CertBundle);

			// The details group is shown only while a bundle is selected.
			m_grpCertificate.Visible = !(bundle == null);

			if (bundle == null)
			{
				return;
			}
			else
			{
				m_grpCertificate.Text = bundle.ToString();
			}

			// With no nickname the email is shown instead; m_txtName_Leave treats that text as "no
			// nickname".
			if (bundle.pNickName != string.Empty)
			{
				m_txtName.Text = bundle.pNickName;
			}
			else
			{
				m_txtName.Text = bundle.pEmailAddr;
			}

			m_txtEmail.Text = bundle.pEmailAddr;
			m_txtUpdated.Text = bundle.pLastUpdated.ToShortDateString();
			m_txtSeen.Text = bundle.pLastSeen.ToShortDateString();
			if (0 < bundle.pCertList.Count)
			{
				// Shows the public key of the last certificate in the bundle's list as an XML
				// parameter string.
				m_txtKey.Text = ((CertifiedUser)(bundle.pCertList[(bundle.pCertList.Count - 1)])).pPublicKey.ExportXMLParamString();
			}
			else
			{
				m_txtKey.Text = "";
			}
		}

		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the shared address book so later auto-complete and nickname lookups use the
			// current bundles.
			ZalraRio.CertAddressBook.pSingle.Refresh();
			Close();
		}

		private void m_btnImport_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog fd = new OpenFileDialog())
			{
				fd.Title = Blather.String("ImportCertFileDialogCaption");
				fd.Filter = Blather.String("CertFilterString") + " (*.keyring)|*.keyring|All Files (*.*)|*.*";
				fd.FilterIndex = 1;
				fd.CheckFileExists = true;
				fd.RestoreDirectory = true;
				fd.InitialDirectory = LastCertPath;

				if (DialogResult.OK == fd.ShowDialog(this))
				{
					// The list is refilled and the folder remembered only after a successful
					// import.
					if (CertBundle.ImportCertBundles(fd.FileName))
					{
						PopulateListBox();
						if ((fd.FileName != null) && !fd.FileName.Equals(""))
						{
							LastCertPath = Path.GetDirectoryName(fd.FileName);
						}
					}
					else
					{
						MessageManager.Error(this, Blather.String("CertDialogImportFailure"));
					}
				}
			}
		}

		private void m_btnExport_Click(object sender, System.EventArgs e)
		{
			ArrayList bundles = new ArrayList();
			// The list box keeps the default single-selection mode, so this collects at most one
			// bundle.
			foreach (object item in m_lstCertificates.SelectedItems)
			{
				bundles.Add(item);
			}
			if (bundles.Count == 0)
			{
				return;
			}

			using (SaveFileDialog fd = new SaveFileDialog())
			{
				fd.Title = Blather.String("ExportCertFileDialogCaption");
				fd.Filter = Blather.String("CertFilterString") + " (*.keyring)|*.keyring|All Files (*.*)|*.*";
				fd.FilterIndex = 1;
				fd.RestoreDirectory = true;

				fd.InitialDirectory = LastCertPath;
				fd.OverwritePrompt = true;
				fd.DefaultExt = "keyring";

				if (DialogResult.OK == fd.ShowDialog(this))
				{
					if ((fd.FileName != null) && !fd.FileName.Equals(""))
					{
						// The folder is remembered before exporting, so it is kept even when the
						// export then fails.
						LastCertPath = Path.GetDirectoryName(fd.FileName);
					}

					if (!CertBundle.ExportCertBundles(fd.FileName, (CertBundle[])(bundles.ToArray(typeof(CertBundle)))))
					{
						MessageManager.Error(this, Blather.String("CertDialogExportFailure"));
					}
				}
			}
		}

		private void m_btnRemove_Click(object sender, System.EventArgs e)
		{
			// Asks for confirmation before checking whether anything is selected. After a
			// successful removal the first remaining item is selected.
			DialogResult result = MessageManager.Confirm(Parent, Blather.String("AreYouSureDialogCaption"), Blather.String("AreYouSureDialogMessage"));
			if (DialogResult.No == result)
			{
				return;
			}

			CertBundle bundle = (m_lstCertificates.SelectedItem as CertBundle);
			if (bundle == null)
			{
				return;
			}
			if (ZalraRio.CertBundle.RemoveCertBundle(bundle.pEmailAddr))
			{
				m_lstCertificates.Items.Remove(m_lstCertificates.SelectedItem);
				if (m_lstCertificates.Items.Count > 0)
				{
					m_lstCertificates.SelectedIndex = 0;
				}
			}
			else
			{
				MessageManager.Error(this, Blather.String("CertDialogRemoveFailure"));
			}
		}

		private void m_txtName_Leave(object sender, System.EventArgs e)
		{
			CertBundle bundle = (m_lstCertificates.SelectedItem as CertBundle);
			if (bundle == null)
			{
				return;
			}

			if (m_txtName.Text.Trim() == string.Empty ||
				bundle.pEmailAddr.ToLower() == m_txtName.Text.Trim().ToLower())
			{
				bundle.pNickName = string.Empty;
			}
			else
			{
				bundle.pNickName = m_txtName.Text.Trim();
			}
		}

		//////////////////////////////////////
		//
		// Overriden Methods
		//
		// OnHelpRequested
		// ProcessCmdKey
		//
		//////////////////////////////////////


		//Bring up help page associated with this form
		protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
		{
			// Opens the help page in a browser and marks the request handled.
			WebStart.LaunchBrowser(Blather.String("TELVILIOHelpURL"));
			hevent.Handled = true;
			base.OnHelpRequested (hevent);
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message m, System.Windows.Forms.Keys keyData)
		{
			//Close this Form if the user presses the ESC key
			if (m.WParam.ToInt32().Equals(VK_ESCAPE))
			{
				Close();
				return true;
			}
			return base.ProcessCmdKey(ref m, keyData);
		}
	} // end class CertDialog
}
