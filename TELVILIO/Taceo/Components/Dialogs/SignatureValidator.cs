/*
 * The constructor fills a read-only report. It sets the captions from Blather, runs Verify, and
 * shows the name, the signer and the coloured status. It then loads the qualification text and
 * adds one list row per signed element with a state string. The element rows are built after
 * Verify has run, and they read each element's pExists and pIsValid. The Close button is both the
 * accept and the cancel button and returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Dialogs
{
	/// <summary>
	/// Shows whether a signature verifies: its name, signer and qualification, the result of
	/// RMCSignatureNode.Verify and the state of each signed element.
	/// </summary>
	public class SignatureValidator : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblNameCaption;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.Label m_lblSignerCaption;
		private System.Windows.Forms.Label m_lblSigner;
		private System.Windows.Forms.Label m_lblStatus;
		private System.Windows.Forms.RichTextBox m_rtbQualification;
		private System.Windows.Forms.ListView m_lvElements;
		private System.Windows.Forms.ColumnHeader m_chElement;
		private System.Windows.Forms.ColumnHeader m_chState;
		private System.Windows.Forms.Button m_btnClose;
		private System.ComponentModel.Container components = null;

		public SignatureValidator(RMCSignatureNode signature)
		{
			InitializeComponent();

			this.Text					= Blather.String("SignatureValidatorCaption");
			m_lblNameCaption.Text		= Blather.String("SignatureValidatorName");
			m_lblSignerCaption.Text		= Blather.String("SignatureValidatorSigner");
			m_chElement.Text			= Blather.String("SignatureValidatorElementColumn");
			m_chState.Text				= Blather.String("SignatureValidatorStateColumn");
			m_btnClose.Text				= Blather.String("Close");

			// A signature whose data cannot be checked at all counts as not valid.
			bool valid;
			try
			{
				// If Verify throws any exception, the exception is caught here and the dialog
				// still opens, showing the invalid status.
				valid = signature.Verify();
			}
			catch (Exception)
			{
				valid = false;
			}

			m_lblName.Text = signature.pName;
			m_lblSigner.Text = signature.pSigner;
			m_lblStatus.Text = Blather.String(valid ? "SignatureValidatorValid" : "SignatureValidatorInvalid");
			// Green for valid and red otherwise; the designer makes this label bold.
			m_lblStatus.ForeColor = valid ? Color.DarkGreen : Color.DarkRed;

			// The qualification is the rich text typed in the signature dialog; text that is not rich
			// text is shown as it is.
			try
			{
				// The RichTextBox throws an ArgumentException when the text is not in RTF format,
				// and the catch then shows the plain text instead.
				m_rtbQualification.Rtf = signature.pQualification;
			}
			catch (Exception)
			{
				m_rtbQualification.Text = signature.pQualification;
			}

			// Verify stops at the first element that fails, so the elements after it were not
			// checked this time.
			bool checkedSoFar = true;
			// For example, with three elements where the second is changed, the rows read Valid,
			// Changed and NotChecked; the third shows NotChecked whatever its own flags say.
			foreach (RMCElemSig elemSig in signature.pRMCElemSigList)
			{
				string state;
				if (!checkedSoFar)
					state = "SignatureValidatorElementNotChecked";
				else if (!elemSig.pExists)
					state = "SignatureValidatorElementRemoved";
				else if (!elemSig.pIsValid)
					state = "SignatureValidatorElementChanged";
				else
					state = "SignatureValidatorElementValid";

				// Only pIsValid ends the checked run, so a removed element ends it only if its
				// pIsValid is also false.
				if (checkedSoFar && !elemSig.pIsValid)
					checkedSoFar = false;

				ListViewItem item = new ListViewItem(elemSig.pName);
				item.SubItems.Add(Blather.String(state));
				item.Tag = elemSig;
				m_lvElements.Items.Add(item);
			}
		}

		/// <summary>
		/// InitializeComponent never creates components, so only the base dispose does any work
		/// here.
		/// </summary>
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
			this.m_lblNameCaption = new System.Windows.Forms.Label();
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_lblSignerCaption = new System.Windows.Forms.Label();
			this.m_lblSigner = new System.Windows.Forms.Label();
			this.m_lblStatus = new System.Windows.Forms.Label();
			this.m_rtbQualification = new System.Windows.Forms.RichTextBox();
			this.m_lvElements = new System.Windows.Forms.ListView();
			this.m_chElement = new System.Windows.Forms.ColumnHeader();
			this.m_chState = new System.Windows.Forms.ColumnHeader();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblNameCaption
			// 
			this.m_lblNameCaption.Location = new System.Drawing.Point(8, 8);
			this.m_lblNameCaption.Name = "m_lblNameCaption";
			this.m_lblNameCaption.Size = new System.Drawing.Size(80, 20);
			this.m_lblNameCaption.TabIndex = 0;
			this.m_lblNameCaption.Text = "Signature:";
			// 
			// m_lblName
			// 
			this.m_lblName.Location = new System.Drawing.Point(96, 8);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new System.Drawing.Size(296, 20);
			this.m_lblName.TabIndex = 1;
			// 
			// m_lblSignerCaption
			// 
			this.m_lblSignerCaption.Location = new System.Drawing.Point(8, 32);
			this.m_lblSignerCaption.Name = "m_lblSignerCaption";
			this.m_lblSignerCaption.Size = new System.Drawing.Size(80, 20);
			this.m_lblSignerCaption.TabIndex = 2;
			this.m_lblSignerCaption.Text = "Signed by:";
			// 
			// m_lblSigner
			// 
			this.m_lblSigner.Location = new System.Drawing.Point(96, 32);
			this.m_lblSigner.Name = "m_lblSigner";
			this.m_lblSigner.Size = new System.Drawing.Size(296, 20);
			this.m_lblSigner.TabIndex = 3;
			// 
			// m_lblStatus
			// 
			this.m_lblStatus.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.m_lblStatus.Location = new System.Drawing.Point(8, 56);
			this.m_lblStatus.Name = "m_lblStatus";
			this.m_lblStatus.Size = new System.Drawing.Size(384, 20);
			this.m_lblStatus.TabIndex = 4;
			// 
			// m_rtbQualification
			// 
			this.m_rtbQualification.Location = new System.Drawing.Point(8, 80);
			this.m_rtbQualification.Name = "m_rtbQualification";
			this.m_rtbQualification.ReadOnly = true;
			this.m_rtbQualification.Size = new System.Drawing.Size(384, 96);
			this.m_rtbQualification.TabIndex = 5;
			this.m_rtbQualification.Text = "";
			// 
			// m_lvElements
			// 
			this.m_lvElements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.m_chElement,
			this.m_chState});
			this.m_lvElements.FullRowSelect = true;
			this.m_lvElements.Location = new System.Drawing.Point(8, 184);
			this.m_lvElements.Name = "m_lvElements";
			this.m_lvElements.Size = new System.Drawing.Size(384, 120);
			this.m_lvElements.TabIndex = 6;
			this.m_lvElements.View = System.Windows.Forms.View.Details;
			// 
			// m_chElement
			// 
			this.m_chElement.Text = "Signed item";
			this.m_chElement.Width = 220;
			// 
			// m_chState
			// 
			this.m_chState.Text = "State";
			this.m_chState.Width = 140;
			// 
			// m_btnClose
			// 
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnClose.Location = new System.Drawing.Point(317, 312);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.TabIndex = 7;
			this.m_btnClose.Text = "Close";
			// 
			// SignatureValidator
			// 
			this.AcceptButton = this.m_btnClose;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_btnClose;
			this.ClientSize = new System.Drawing.Size(400, 344);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_lvElements);
			this.Controls.Add(this.m_rtbQualification);
			this.Controls.Add(this.m_lblStatus);
			this.Controls.Add(this.m_lblSigner);
			this.Controls.Add(this.m_lblSignerCaption);
			this.Controls.Add(this.m_lblName);
			this.Controls.Add(this.m_lblNameCaption);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SignatureValidator";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Signature";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
