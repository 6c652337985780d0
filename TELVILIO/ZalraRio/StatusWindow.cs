using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// A small window that tells the user what the program is waiting for, e.g. a server call.
	/// Start shows it (or changes its text), Stop closes it; Stop with nothing shown does nothing.
	/// </summary>
	public class StatusWindow : System.Windows.Forms.Form
	{
		private static StatusWindow mWindow = null;

		private System.Windows.Forms.Label m_lblMessage;

		private StatusWindow()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
			this.m_lblMessage.Name = "m_lblMessage";
			this.m_lblMessage.Size = new System.Drawing.Size(296, 56);
			this.m_lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(320, 80);
			this.ControlBox = false;
			this.Controls.Add(this.m_lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "StatusWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		public static void Start(string caption, string message)
		{
			if (mWindow == null)
			{
				mWindow = new StatusWindow();
			}
			mWindow.Text = caption;
			mWindow.m_lblMessage.Text = message;
			mWindow.Show();
			mWindow.Refresh();
		}

		/// <summary>
		/// Callable from any thread: the window is closed on the thread that owns it.
		/// </summary>
		public static void Stop()
		{
			StatusWindow window = mWindow;
			mWindow = null;
			if (window == null)
			{
				return;
			}
			if (window.InvokeRequired)
			{
				window.BeginInvoke(new MethodInvoker(window.Close));
			}
			else
			{
				window.Close();
			}
		}
	}
}
