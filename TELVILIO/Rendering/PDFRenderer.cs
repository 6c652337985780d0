/*
 * Decides whether a file can be printed by checking its name against two extension lists that are
 * read once from ZalraRio.Blather.StringArray when the class is first used. It also returns the
 * shell-associated icons for mSourcePath. IsSupported checks the first list and then falls back to
 * UnRenderableTextFileType, which checks the second list.
 */
using System;
using System.Resources;
using System.Diagnostics;
using TELVILIO.Interop.Win32;
using TELVILIO.Interop.Wrappers;
using TELVILIO.Interop.Wrappers.Printing;
using TELVILIO.Rendering;
using ZalraRio;

namespace TELVILIO.Rendering
{
	/// <summary>
	/// file queue to PDF library
	/// </summary>
	public class PDFRenderer {
		#region Definitions

		public delegate void Callback(string RenderedEmailPath);

		#endregion

		#region Protected Members

		//these extensions work with print to verb
		protected static String[] mPrintJobExt = ZalraRio.Blather.StringArray("ConfigSupportedFilesExt");
		/// <summary>
		/// This second list is consulted by UnRenderableTextFileType and, through that method, as
		/// IsSupported's fallback.
		/// </summary>
		protected static String[] mWordPrintJobExt = ZalraRio.Blather.StringArray("ConfigWordPrintJobExt");
		protected string mSourcePath;
		protected string mDestPath;

		#endregion

		#region Properties

		/// <summary>
		/// return a small icon from email file
		/// </summary>
		public System.Drawing.Icon pSmallIcon {
			// Passing false asks Icons.GetAssociatedIcon for the small icon, and pLargeIcon passes
			// true.
			get {	// return associated icon
				return Icons.GetAssociatedIcon(mSourcePath, false);
			}
		}

		/// <summary>
		/// return large icon from email file
		/// </summary>
		public System.Drawing.Icon pLargeIcon {
			get {	// return associated icon
				return Icons.GetAssociatedIcon(mSourcePath, true);
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Builds a ProcessStartInfo for the given name and checks its shell Verbs for "print" or
		/// "printto", ignoring case.
		/// </summary>
		protected static bool HasPrintVerb (String extension){
			ProcessStartInfo pInfo;
			pInfo = new ProcessStartInfo(extension);
			foreach (string s in pInfo.Verbs){
				if (s.ToLower() == "print" || s.ToLower() == "printto"){
					return true;
				}
			}
			return false;         
		}

		/// <summary>
		/// Only the input is lower-cased, so a list entry with capital letters never matches. The
		/// match is on the suffix, so a full file name such as "Report.PDF" works as well as a bare
		/// extension.
		/// </summary>
		public static bool IsSupported (String extension){
			String ext = extension.ToLower();
			foreach(String e in mPrintJobExt){
				if (ext.EndsWith(e))
					return true;
			}
			return UnRenderableTextFileType(extension);
		}

		public static bool UnRenderableTextFileType (String extension){
			String ext = extension.ToLower();
			foreach(String e in mWordPrintJobExt){
				if (ext.EndsWith(e))
					return true;
			}
			return false;
		}

		public void PrintToFile(string sourcePath, string destinationPath)
		{
	    }

		#endregion

		#region Constructors & Destructors

		public PDFRenderer()
		{
		}

		#endregion
	}
}
