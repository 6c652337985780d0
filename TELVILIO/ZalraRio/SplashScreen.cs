using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// The program's splash window (Main puts TaceoSplash in it). The one on screen is
	/// remembered, so that any dialog can hide it first with HideNow and is not covered by it.
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form
	{
		private static SplashScreen mShown = null;

		public SplashScreen()
		{
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				mShown = this;
			}
			else if (mShown == this)
			{
				mShown = null;
			}
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Hides the splash window, if one is on screen; callable from any thread.
		/// </summary>
		public static void HideNow()
		{
			SplashScreen splash = mShown;
			if (splash == null)
			{
				return;
			}
			if (splash.InvokeRequired)
			{
				splash.BeginInvoke(new MethodInvoker(splash.Hide));
			}
			else
			{
				splash.Hide();
			}
		}
	}
}
