using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using TELVILIO.Interop.Win32;
using ZalraRio;

namespace TELVILIO.Interop.Wrappers
{
	
	public class Icons
	{
		static Icons()
		{
		}
		/// <summary>
		/// Returns an owned copy of icon i from Shell32.dll; both extracted handles are destroyed
		/// after cloning.
		/// </summary>
		public static System.Drawing.Icon GetSystemIcon(int i, bool large)
		{
			DebugLog.BeginMethodEntry("GetSystemIcon ()");
			
			IntPtr large_icon;
			IntPtr small_icon;

			Shell32.ExtractIconEx("Shell32.dll", i, out large_icon, out small_icon, 1);
		
			DebugLog.WriteLine("handlel: {0}", large_icon.ToInt64());
			if (large_icon == IntPtr.Zero)
			{
				DebugLog.WriteLine("handlel == IntPtr.Zero");
			}

			DebugLog.WriteLine("handles: {0}", small_icon.ToInt64());
			if (small_icon == IntPtr.Zero)
			{
				DebugLog.WriteLine("handles == IntPtr.Zero");
			}
		
			Icon icon;
			if (large)
				icon = Icon.FromHandle(large_icon);
			else
				icon = Icon.FromHandle(small_icon);

			if (icon == null) 
			{
				throw new FileNotFoundException("Didn't return a icon from dll");
			}

			//make a now owned copy of the icon
			//we need to do this because the icon we grabbed out of the DLL is owned by the DLL and as such will die on us eventually.
			icon = (Icon)icon.Clone();

			//release our copies of the icons
			User32.DestroyIcon(large_icon);
			User32.DestroyIcon(small_icon);

			//return our completely owned icon to the caller
			DebugLog.EndMethodEntry();

			return icon;
		}

		/// <summary>
		/// Finds the icon for a file extension through HKEY_CLASSES_ROOT: extension, ProgID, the
		/// CurVer ProgID if present, then DefaultIcon. The leading dot is optional. Any missing
		/// step ends in FileNotFoundException.
		/// </summary>
		public static System.Drawing.Icon GetIconFromRegistryExtension(string ext, bool large)
		{
			DebugLog.BeginMethodEntry("GetIconFromRegistryExtension ()");

			if((ext == null) || (ext.Length < 1))
			{
				DebugLog.WriteLine("Ext is null or empty.");
				throw new FileNotFoundException("No extension passed");
			}
			if(ext[0] != '.')
			{
				ext = "." + ext;
			}

			DebugLog.WriteLine("ext == {0}", ext);

			if(ext == ".exe") 
			{
				//don't do anything at this level since we need to know the number of the
				//system icon we should return, that's required to work properly with win9x
				DebugLog.EndMethodEntry();
				// .exe has no shared registry icon; system icon 2 is used, in the size large asks for.
				return GetSystemIcon(2, large);
			}

			RegistryKey key_default_icon = null;

			try 
			{
				DebugLog.WriteLine("Starting descent through registry...");
				if(Microsoft.Win32.Registry.ClassesRoot == null)
				{
					throw new FileNotFoundException("Registry.ClassesRoot is null!");
				}

				//open the registry key that contains info about the extension.
				RegistryKey key_ext = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext);
				// A failed Assert throws into the catch below, which turns every lookup failure
				// into FileNotFoundException.
				ErrEnum.Assert(key_ext != null);

				//get the ProgID
				RegistryKey tmp = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key_ext.GetValue("").ToString());
				ErrEnum.Assert(tmp != null);

				//get the value of the "CurrentVersion key if there is one, go that ProgID instead.
				RegistryKey key_cur_ver = tmp.OpenSubKey("CurVer");
				if(key_cur_ver != null)
				{
					tmp = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(key_cur_ver.GetValue("").ToString());
					ErrEnum.Assert(tmp != null);
				}

				//get the icon key of the ProgID
				key_default_icon = tmp.OpenSubKey("DefaultIcon");
				ErrEnum.Assert(key_default_icon != null);

			} 
			catch 
			{
				DebugLog.EndMethodEntry();
				throw new FileNotFoundException("invalid or missing extension");
			}

			//get the value of the default icon
			string icon = key_default_icon.GetValue("").ToString();
			if((icon == null) || (icon.Length == 0))
			{
				throw new FileNotFoundException("invalid or missing extension");
			}

			DebugLog.WriteLine("path == {0}", icon);

			//the value is a file name, optionally followed by a comma and the icon index
			string[] parts = icon.Split(',');
			IntPtr large_icon;
			IntPtr small_icon;
			// The DefaultIcon value is a path optionally followed by an index, e.g. "app.exe,3"
			// gives file app.exe and icon 3.
			if (parts.Length > 1)
				Shell32.ExtractIconEx(parts[0], Convert.ToInt32(parts[1]), out large_icon, out small_icon, 1);
			else
				Shell32.ExtractIconEx(parts[0], 0, out large_icon, out small_icon, 1);

			//make a now owned copy of the requested icon
			Icon result = null;
			if (large)
			{
				if (large_icon != IntPtr.Zero)
				{
					result = Icon.FromHandle(large_icon);
					result = (Icon)result.Clone();
				}
			}
			else if (small_icon != IntPtr.Zero)
			{
				result = Icon.FromHandle(small_icon);
				result = (Icon)result.Clone();
			}

			//release our copies of the icons
			if (large_icon != IntPtr.Zero)
				User32.DestroyIcon(large_icon);
			if (small_icon != IntPtr.Zero)
				User32.DestroyIcon(small_icon);

			if (result == null)
			{
				throw new FileNotFoundException("Didn't return a icon from dll");
			}

			DebugLog.EndMethodEntry();
			return result;
		}

		/// <summary>
		/// Returns an owned copy of the shell icon for the path; the shell handle is destroyed once
		/// cloned.
		/// </summary>
		public static System.Drawing.Icon GetAssociatedIcon(string path, bool largeIcon)
		{
			SHFILEINFO shinfo = new SHFILEINFO();

			uint flags = Shell32.Constants.SHGFI_ICON;

			if (largeIcon)
				flags = Shell32.Constants.SHGFI_ICON;
			else
				flags = (uint)(Shell32.Constants.SHGFI_ICON | Shell32.Constants.SHGFI_SMALLICON);

			// Get the icons for the extension
			Shell32.SHGetFileInfo(path, 0, ref shinfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), flags);

			// Create a managed System.Drawing.Icon, clone it and destory it, so that we don't have GDI issues

			Icon icon = (Icon)Icon.FromHandle(shinfo.hIcon).Clone();
			User32.DestroyIcon(shinfo.hIcon);

			return icon;
		}

	}  // class TELVILIO.Interop.Wrappers.Icons

} // namespace TELVILIO.Interop.Wrappers
