/*
 * The constructor builds a checklist from the address book's contact list. Each row shows the
 * nickname and the e-mail address, and its Tag holds the address. Captions come from Blather once
 * the designer layout exists. OK writes the checked addresses into the command's rights group and
 * closes with an OK result. Cancel closes through the form's CancelButton and leaves the group
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Dialogs
{
	/// <summary>
	/// Picks recipients for the edited rights group from the certificate address book. The list
	/// holds the contacts that are not yet members; OK adds each checked one to the group. The
	/// caller checks the rights to add recipients before opening it.
	/// </summary>
	public class AddressDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblInstructions;
		private System.Windows.Forms.ListView m_lvContacts;
		private System.Windows.Forms.ColumnHeader m_chName;
		private System.Windows.Forms.ColumnHeader m_chEmail;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
		private System.ComponentModel.Container components = null;

		private TELVILIO.Taceo.Core.EditorCommand m_objECommand;

		public AddressDialog(TELVILIO.Taceo.Core.EditorCommand command)
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the controls being labelled and sets
			// the English defaults these strings replace.
			InitializeResources();

			m_objECommand = command;

			// The address book is loaded from the certificate bundles on first use.
			CertAddressBook.pSingle.Affirm();

			foreach (CertAddressBook.Contact contact in CertAddressBook.pSingle.pContactList)
			{
				string email = contact.pEmailAddress;
				// Contacts with a null or empty address are skipped, since there is nothing to add
				// for them.
				if (email == null || email.Length == 0 || m_objECommand.RightsGroup.ContainsRecipient(email))
					continue;

				ListViewItem item = new ListViewItem(contact.pNickName);
				item.SubItems.Add(email);
				// The OK handler reads the address back from the Tag; the subitem text is for
				// display only.
				item.Tag = email;
				m_lvContacts.Items.Add(item);
			}
		}

		private void InitializeResources()
		{
			this.Text					= Blather.String("AddressDialogCaption");
			m_lblInstructions.Text		= Blather.String("AddressDialogInstructions");
			m_chName.Text				= Blather.String("AddressDialogNameColumn");
			m_chEmail.Text				= Blather.String("AddressDialogEmailColumn");
			m_btnOK.Text				= Blather.String("OK");
			m_btnCancel.Text			= Blather.String("Cancel");
		}

		/// <summary>
		/// Adds each checked contact to the rights group as a visible (not BCC) recipient.
		/// </summary>
		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in m_lvContacts.CheckedItems)
			{
				string email = (string) item.Tag;
				// This is checked again because two listed contacts can share one address: the
				// first adds it, and the second is then skipped.
				if (!m_objECommand.RightsGroup.ContainsRecipient(email))
					m_objECommand.RightsGroup.AddRecipient(email, false);
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never creates components, so it stays null and only the base
			// dispose does any work.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblInstructions = new System.Windows.Forms.Label();
			this.m_lvContacts = new System.Windows.Forms.ListView();
			this.m_chName = new System.Windows.Forms.ColumnHeader();
			this.m_chEmail = new System.Windows.Forms.ColumnHeader();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblInstructions
			// 
			this.m_lblInstructions.Location = new System.Drawing.Point(8, 8);
			this.m_lblInstructions.Name = "m_lblInstructions";
			this.m_lblInstructions.Size = new System.Drawing.Size(384, 20);
			this.m_lblInstructions.TabIndex = 0;
			this.m_lblInstructions.Text = "Check the contacts to add:";
			// 
			// m_lvContacts
			// 
			this.m_lvContacts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lvContacts.CheckBoxes = true;
			this.m_lvContacts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.m_chName,
			this.m_chEmail});
			this.m_lvContacts.FullRowSelect = true;
			this.m_lvContacts.HideSelection = false;
			this.m_lvContacts.Location = new System.Drawing.Point(8, 32);
			this.m_lvContacts.Name = "m_lvContacts";
			this.m_lvContacts.Size = new System.Drawing.Size(384, 232);
			this.m_lvContacts.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.m_lvContacts.TabIndex = 1;
			this.m_lvContacts.View = System.Windows.Forms.View.Details;
			// 
			// m_chName
			// 
			this.m_chName.Text = "Name";
			this.m_chName.Width = 140;
			// 
			// m_chEmail
			// 
			this.m_chEmail.Text = "E-mail";
			this.m_chEmail.Width = 220;
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.Location = new System.Drawing.Point(232, 272);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 2;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(317, 272);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 3;
			this.m_btnCancel.Text = "Cancel";
			// 
			// AddressDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 304);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_lvContacts);
			this.Controls.Add(this.m_lblInstructions);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 200);
			this.Name = "AddressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Address Book";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
