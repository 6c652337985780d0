using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// The product's name, the version of this library and the copyright notice, with an OK
	/// button.
	/// </summary>
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblProduct;
		private System.Windows.Forms.Label m_lblVersion;
		private System.Windows.Forms.Label m_lblCopyright;
		private System.Windows.Forms.Button m_btnOK;

		public AboutDialog()
		{
			InitializeComponent();

			Text = Blather.String("AboutDialogTitle");
			m_lblProduct.Text = Blather.String("AboutDialogProductName");
			m_lblVersion.Text = Blather.String("AboutDialogVersion") + " "
				+ typeof(AboutDialog).Assembly.GetName().Version.ToString();
			m_lblCopyright.Text = Blather.String("AboutDialogCopyright");
			m_btnOK.Text = Blather.String("OKButton");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblProduct = new System.Windows.Forms.Label();
			this.m_lblVersion = new System.Windows.Forms.Label();
			this.m_lblCopyright = new System.Windows.Forms.Label();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.m_lblProduct.Location = new System.Drawing.Point(12, 12);
			this.m_lblProduct.Name = "m_lblProduct";
			this.m_lblProduct.Size = new System.Drawing.Size(296, 20);
			this.m_lblVersion.Location = new System.Drawing.Point(12, 36);
			this.m_lblVersion.Name = "m_lblVersion";
			this.m_lblVersion.Size = new System.Drawing.Size(296, 20);
			this.m_lblCopyright.Location = new System.Drawing.Point(12, 60);
			this.m_lblCopyright.Name = "m_lblCopyright";
			this.m_lblCopyright.Size = new System.Drawing.Size(296, 32);
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.Location = new System.Drawing.Point(233, 100);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(75, 23);
			this.m_btnOK.TabIndex = 0;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new System.Drawing.Size(320, 135);
			this.Controls.Add(this.m_lblProduct);
			this.Controls.Add(this.m_lblVersion);
			this.Controls.Add(this.m_lblCopyright);
			this.Controls.Add(this.m_btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
