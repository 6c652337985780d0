using System;
using System.Runtime.InteropServices;


namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Declarations for shell32 icon, file-info and launch calls. Handles returned as icons are
	/// native resources that the caller must release.
	/// </summary>
	public class Shell32
	{
		[DllImport("Shell32.dll")]
		public static extern IntPtr ExtractIcon(int hInst, string FileName, int nIconIndex);
		[DllImport("Shell32.dll")]
		public static extern int ExtractIconEx(string sFile, int iIndex, out IntPtr piLargeVersion, out IntPtr piSmallVersion, int amountIcons);
		[DllImport("shell32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr ExtractAssociatedIcon(IntPtr hInst, [MarshalAs(UnmanagedType.LPTStr)] string lpIconPath, ref int lpiIcon);
		[DllImport("shell32.dll")]
		public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
		/// <summary>
		/// cbFileInfo must be the marshalled size of the SHFILEINFO passed by ref, or the call
		/// cannot fill it.
		/// </summary>
		[DllImport("shell32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SHGetFileInfo([MarshalAs(UnmanagedType.LPTStr)] string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		/// <summary>
		/// Flag values for SHGetFileInfo's uFlags, meant to be OR-ed together. The size flags share
		/// the low bits, so SHGFI_LARGEICON (0) only means anything when SHGFI_SMALLICON is left
		/// out.
		/// </summary>
		public class Constants
		{
			public const uint SHGFI_ICON=              0x100;     // get icon
			public const uint SHGFI_DISPLAYNAME=       0x200;     // get display name
			public const uint SHGFI_TYPENAME =         0x400;     // get type name
			public const uint SHGFI_ATTRIBUTES=        0x800;     // get attributes
			public const uint SHGFI_ICONLOCATION=      0x1000;    // get icon location
			public const uint SHGFI_EXETYPE =          0x2000;    // return exe type
			public const uint SHGFI_SYSICONINDEX =     0x4000;    // get system icon index
			public const uint SHGFI_LINKOVERLAY=       0x8000;    // put a link overlay on icon
			public const uint SHGFI_SELECTED=          0x10000;   // show icon in selected state
			public const uint SHGFI_ATTR_SPECIFIED =   0x20000;   // get only specified attributes
			public const uint SHGFI_LARGEICON=         0x0;       // get large icon
			public const uint SHGFI_SMALLICON =        0x1;       // get small icon
			public const uint SHGFI_OPENICON=          0x2;       // get open icon
			public const uint SHGFI_SHELLICONSIZE =    0x4;       // get shell size icon
			public const uint SHGFI_PIDL=              0x8;       // pszPath is a pidl
			public const uint SHGFI_USEFILEATTRIBUTES =0x10;      // use passed dwFileAttribute
		}

	}
}
