/*
 * Lays the command library's TemplateControl at the top left of a fixed dialog, with OK and Cancel
 * in a row beneath it, and sizes the window from that control. Update hands the mail's start and
 * end dates to the control. The four read-only properties give back what the user chose, read
 * straight from the control each time they are asked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZalraRio;

namespace TaceoAddin
{
	/// <summary>
	/// Asks when the recipients of a protected mail may begin and stop opening it: the command
	/// library's TemplateControl with OK and Cancel.
	/// </summary>
	public class TemplateDialog : Form
	{
		private TemplateControl mTemplateControl;
		private Button mOKButton;
		private Button mCancelButton;

		public TemplateDialog()
		{
			this.mTemplateControl = new TemplateControl();
			this.mOKButton = new Button();
			this.mCancelButton = new Button();
			this.SuspendLayout();

			this.mTemplateControl.Location = new Point(0, 0);
			this.mTemplateControl.Name = "mTemplateControl";

			this.mOKButton.DialogResult = DialogResult.OK;
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Text = Blather.String("OKButton");
			// Both buttons sit 8 pixels below the control, their left edges 170 and 85 pixels in
			// from its right edge; a control 400 pixels wide puts them at x 230 and 315.
			this.mOKButton.Location = new Point(this.mTemplateControl.Width - 170, this.mTemplateControl.Height + 8);

			this.mCancelButton.DialogResult = DialogResult.Cancel;
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Text = Blather.String("CancelButton");
			this.mCancelButton.Location = new Point(this.mTemplateControl.Width - 85, this.mTemplateControl.Height + 8);

			// Enter and Escape press these buttons, and their DialogResult closes a modal showing
			// with OK or Cancel.
			this.AcceptButton = this.mOKButton;
			this.CancelButton = this.mCancelButton;
			// The 40 extra pixels of height hold the button row.
			this.ClientSize = new Size(this.mTemplateControl.Width, this.mTemplateControl.Height + 40);
			this.Controls.Add(this.mTemplateControl);
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.mCancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TemplateDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Blather.String("OLAddinTimingRightsCaption");
			this.ResumeLayout(false);
		}

		public bool OpenUntil
		{
			get { return mTemplateControl.OpenUntil; }
		}

		public bool ExpireOn
		{
			get { return mTemplateControl.ExpireOn; }
		}

		public DateTime OpenUntilValue
		{
			get { return mTemplateControl.OpenUntilValue; }
		}

		public DateTime ExpireOnValue
		{
			get { return mTemplateControl.ExpireOnValue; }
		}

		/// <summary>
		/// Shows the mail's dates: whether each is used, and its value.
		/// </summary>
		public void Update(bool useStart, DateTime start, bool useEnd, DateTime end)
		{
			mTemplateControl.SetDefaults(useStart, start, useEnd, end);
		}
	}
}
