using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// A rights denial: the picture of the denied right beside the message, and an OK button.
	/// </summary>
	public class RightsDenied : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox m_picDenied;
		private System.Windows.Forms.Label m_lblMessage;
		private System.Windows.Forms.Button m_btnOK;

		public RightsDenied()
		{
			InitializeComponent();
			m_btnOK.Text = Blather.String("OKButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_picDenied = new System.Windows.Forms.PictureBox();
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_picDenied)).BeginInit();
			this.SuspendLayout();
			this.m_picDenied.Location = new System.Drawing.Point(12, 12);
			this.m_picDenied.Name = "m_picDenied";
			this.m_picDenied.Size = new System.Drawing.Size(64, 64);
			this.m_picDenied.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.m_lblMessage.Location = new System.Drawing.Point(88, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(300, 96);
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(313, 116);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(400, 151);
			this.Controls.Add(this.m_picDenied);
			this.Controls.Add(this.m_lblMessage);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RightsDenied";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.m_picDenied)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// image may be null (ImageManager returns null when the picture cannot be loaded).
		/// </summary>
		public void ShowDenied(IWin32Window owner, Image image, string caption, string message)
		{
			Text = caption;
			m_picDenied.Image = image;
			m_lblMessage.Text = message;
			ShowDialog(owner);
		}
	}
}
