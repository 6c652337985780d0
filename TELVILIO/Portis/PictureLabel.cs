/*
 * Styles labels in window-caption colours and keeps every constructed label in a static list, so
 * the static UpdateActive and UpdateColors calls restyle all live labels at once. A label
 * registers in its constructor and unregisters in Dispose, which also disposes its stretch image.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;

namespace TELVILIO.Portis
{
	/// <summary>
	/// A label drawn in the system caption colours.
	/// </summary>
	public class PictureLabel : Label
	{
		private const int COLOR_ACTIVECAPTION = 2;
		private const int COLOR_CAPTIONTEXT = 9;
		private const int COLOR_INACTIVECAPTION = 3;
		private const int COLOR_INACTIVECAPTIONTEXT = 19;

		public  System.Drawing.Image pBGStretchImage = null;

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		private static extern int GetSysColor(int color);

		public static Color FromWin32Color(int i)
		{
			// COLORREF keeps red in the low byte, then green, then blue; for example 0x00FF8040
			// gives R 0x40, G 0x80, B 0xFF.
			return Color.FromArgb(i & 0xFF, (i & 0xFF00) >> 8, (i & 0xFF0000) >> 16);
		}

		public static int ToWin32Color(Color c)
		{
			// Inverse of FromWin32Color; the alpha channel is dropped.
			return c.R | (c.G << 8) | (c.B << 16);
		}

		private static Color activecap     = SystemColors.ActiveCaption;
		private static Color activecaptext = SystemColors.ActiveCaptionText;
		private static Color inactivecap   = SystemColors.InactiveCaption;
		private static Color inactivecaptext = SystemColors.InactiveCaptionText;

		private static bool appActive = true;
		private static ArrayList labels = new ArrayList();

		public static void UpdateActive(bool active)
		{
			appActive = active;
			foreach (PictureLabel label in labels)
				label.UpdateLook();
		}

		public static void UpdateColors()
		{
			// Replaces the SystemColors values captured at type load with the current system
			// settings.
			activecap      = FromWin32Color(GetSysColor(COLOR_ACTIVECAPTION));
			activecaptext  = FromWin32Color(GetSysColor(COLOR_CAPTIONTEXT));
			inactivecap    = FromWin32Color(GetSysColor(COLOR_INACTIVECAPTION));
			inactivecaptext= FromWin32Color(GetSysColor(COLOR_INACTIVECAPTIONTEXT));
			
			foreach (PictureLabel label in labels)
				label.UpdateLook();
		}

		public PictureLabel()
		{
			UpdateLook();
			labels.Add(this);    
		}

		protected override void Dispose (bool disposing)
		{
			// Without this the static list keeps the label reachable, and later UpdateActive or
			// UpdateColors calls would still restyle it.
			if (labels != null)
				labels.Remove(this);

			if (pBGStretchImage != null)
				pBGStretchImage.Dispose();

			pBGStretchImage = null;

			base.Dispose (disposing);
		}

		protected void UpdateLook()
		{
			if (appActive)
			{
				BackColor = activecap;
				ForeColor = activecaptext;
			}
			else
			{
				BackColor = inactivecap;
				ForeColor = inactivecaptext;
			}
			Invalidate();
		}
	}
}
