using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Shows the release notes from the string table, with a Close button.
	/// </summary>
	public class ReleaseNotesViewer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox m_txtNotes;
		private System.Windows.Forms.Button m_btnClose;

		private ReleaseNotesViewer()
		{
			InitializeComponent();

			Text = Blather.String("ReleaseNotesTitle");
			m_txtNotes.Text = Blather.String("ReleaseNotesText");
			m_btnClose.Text = Blather.String("CloseButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_txtNotes = new System.Windows.Forms.TextBox();
			this.m_btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_txtNotes.Location = new System.Drawing.Point(12, 12);
			this.m_txtNotes.Multiline = true;
			this.m_txtNotes.Name = "m_txtNotes";
			this.m_txtNotes.ReadOnly = true;
			this.m_txtNotes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_txtNotes.Size = new System.Drawing.Size(456, 300);
			this.m_txtNotes.TabIndex = 1;
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnClose.Location = new System.Drawing.Point(393, 320);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(75, 23);
			this.m_btnClose.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnClose;
			this.CancelButton = this.m_btnClose;
			this.ClientSize = new System.Drawing.Size(480, 355);
			this.Controls.Add(this.m_txtNotes);
			this.Controls.Add(this.m_btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReleaseNotesViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public static void Display(IWin32Window owner)
		{
			using (ReleaseNotesViewer viewer = new ReleaseNotesViewer())
			{
				viewer.ShowDialog(owner);
			}
		}
	}
}
