/*
 * Groups Win32 user-interface constants and a P/Invoke declaration of SendNotifyMessage from
 * user32.dll, so callers write WinUser.Constants values and WinUser.SendNotifyMessage.
 */
using System;
using System.Runtime.InteropServices;

namespace TELVILIO.Interop.Win32
{
	public class WinUser
	{

		public class Constants 
		{
			public const int CCDEVICENAME = 32;

			public const int SW_HIDE = 0;
			public const int SW_SHOWNORMAL = 1;
			public const int SW_NORMAL = 1;
			public const int SW_SHOWMINIMIZED = 2;
			public const int SW_SHOWMAXIMIZED = 3;
			public const int SW_MAXIMIZE = 3;
			public const int SW_SHOWNOACTIVATE = 4;
			public const int SW_SHOW = 5;
			public const int SW_MINIMIZE = 6;
			public const int SW_SHOWMINNOACTIVE = 7;
			public const int SW_SHOWNA = 8;
			public const int SW_RESTORE = 9;
			public const int SW_SHOWDEFAULT = 10;
			public const int SW_FORCEMINIMIZE = 11;
			public const int SW_MAX = 11;

			/// <summary>
			/// Paired with HWND_BROADCAST, this tells every top-level window that a system setting
			/// changed.
			/// </summary>
			public const uint WM_SETTINGCHANGE = 26; // (0x1a)

			public static IntPtr HWND_BROADCAST = (IntPtr)0xffff;

		}


		/// <summary>
		/// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error after a
		/// false return; the call does not wait for receivers.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool SendNotifyMessage (
			IntPtr hWnd,    // handle of destination window
			uint Msg,   // message to post
			IntPtr wParam,  // first message parameter
			string lParam); // second message parameter

	}  // class Win32.WinUser
}
