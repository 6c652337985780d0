using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Shows the program's command-line arguments, with an OK button.
	/// </summary>
	public class CommandLineArgsHelp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox m_txtHelp;
		private System.Windows.Forms.Button m_btnOK;

		public CommandLineArgsHelp()
		{
			InitializeComponent();
			Text = Blather.String("CommandLineArgsHelpCaption");
			m_txtHelp.Text = Blather.String("CommandLineArgsHelpText");
			m_btnOK.Text = Blather.String("OKButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_txtHelp = new System.Windows.Forms.TextBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_txtHelp.Location = new System.Drawing.Point(12, 12);
			this.m_txtHelp.Multiline = true;
			this.m_txtHelp.Name = "m_txtHelp";
			this.m_txtHelp.ReadOnly = true;
			this.m_txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_txtHelp.Size = new System.Drawing.Size(456, 200);
			this.m_txtHelp.TabIndex = 1;
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(393, 220);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(480, 255);
			this.Controls.Add(this.m_txtHelp);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CommandLineArgsHelp";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		public void showCommandLineArgsHelp(IWin32Window owner)
		{
			ShowDialog(owner);
		}
	}
}
