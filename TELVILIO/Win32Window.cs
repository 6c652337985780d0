/*
 * Wraps a raw window handle as an IWin32Window so it can serve as a WinForms owner.
 */
using System;
using System.Windows.Forms;

namespace TELVILIO
{
	public class Win32Window : System.Windows.Forms.IWin32Window
	{
		private IntPtr hwnd;

		public Win32Window(IntPtr handle)
		{
			hwnd = handle;
		}

		public IntPtr Handle
		{
			get { return hwnd; }
		}
	}

}
