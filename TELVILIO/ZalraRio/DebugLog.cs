/*
 * A static logger that writes indented lines to an encrypted file, to a caller-supplied
 * TextWriter, or to both. Open deletes old logs and creates a file named by timestamp and process
 * id. It writes a serialized Triple DES session key, encrypted with a developer public key, ahead
 * of the ASCII log text encrypted with that key. BeginMethodEntry and EndMethodEntry are meant to
 * be called in pairs: they indent and un-indent and keep a stack of method names. Every operation
 * is gated by mEnableLogging.
 */
namespace ZalraRio {
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

public class DebugLog {

	public static string pLogFileExt {
		get {
			return ".tlog";
		}
	}

	public static string pLogFilePath {
		get {
			// Resolves under the user's Personal folder and ends with a separator, so file names
			// can be appended directly.
			return Environment.GetFolderPath (Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "TaceoLog" + Path.DirectorySeparatorChar;
		}
	}

	public static StreamWriter pOutput {
		get {
			return mStreamWriter;
		}
	}

	/// <summary>
	/// The string sink can be set without calling Open, so this can be true while no file is open.
	/// </summary>
	public static bool pIsOpen {
		get {
			return (pLogFile || pLogString);
		}
	}

	public static bool pLogFile {
		get {
			return (mStreamWriter != null);
		}
	}

	public static bool pLogString {
		get {
			return (pTextWriter != null);
		}
	}

	public static bool pEnableLogging
	{
		get { return DebugLog.mEnableLogging; }
		set { DebugLog.mEnableLogging = value; }
	}


	/// <summary>
	/// Formats methodName with args and writes "BEGIN " with indentation, then the text without
	/// indenting again. It then indents one level and pushes the text for the matching
	/// EndMethodEntry.
	/// </summary>
	public static void BeginMethodEntry (string methodName, params object[] args) {

		if (pEnableLogging && pIsOpen) {
			TextWriter tw = new StringWriter ();
			tw.Write (methodName, args);
			string s = tw.ToString ();
			WriteString ("BEGIN ");
			WriteLine (false, s);
			Indent (true);
			mMethodNameStack.Push (s);
		}
	}

	/// <summary>
	/// Closes only the file sink and leaves pTextWriter in place. The indent is cleared so the
	/// trailer starts at column 0, and the method-name stack is emptied either way.
	/// </summary>
	public static void Close () {

		if (pEnableLogging) {
			if (pLogFile) {
				mIndentString.Remove (0, mIndentString.Length);
				WriteLine ("//----------------------------------------------------------------//");
				WriteLine ("END SESSION");
				// The encrypting stream is closed before the raw file stream it writes into.
				mStreamWriter.BaseStream.Close ();
				mLogStream.Close ();
				mStreamWriter = null;
			}
			mMethodNameStack.Clear ();
		}
	}

	/// <summary>
	/// Un-indents before writing, so END lines up with its BEGIN. With an empty stack the line
	/// reads "END " with no name.
	/// </summary>
	public static void EndMethodEntry () {

		if (pEnableLogging && pIsOpen) {
			Indent (false);
			string methodName = string.Empty;
			if (mMethodNameStack.Count > 0) {
				methodName = mMethodNameStack.Pop () as string;
			}
			WriteLine ("END {0}", methodName);
			WriteLine ();
		}
	}

	/// <summary>
	/// Calls Close when an instance is finalized, and Close acts on the shared static state.
	/// </summary>
	~DebugLog () {

		Close ();
	}

	/// <summary>
	/// The format "MMddyyhhmmsstt" uses a 12-hour clock with an AM/PM marker. The process id in
	/// parentheses tells apart processes that start in the same second.
	/// </summary>
	private static string GetUniqueName ()
	{
		StringBuilder sb = new StringBuilder ();
		Process p =  System.Diagnostics.Process.GetCurrentProcess ();
		sb.Append (pLogFilePath);
		sb.Append ("taceo");
		sb.Append (System.DateTime.Now.ToString ("MMddyyhhmmsstt"));
		sb.Append ("(");
		sb.Append (p.Id);
		sb.Append (")");
		sb.Append (pLogFileExt);
		return sb.ToString ();
	}

	/// <summary>
	/// Each level is four spaces. Stepping out removes four, or clears the indent when it is four
	/// or shorter. So 8 goes to 4, 4 goes to 0, and 0 stays 0 without error.
	/// </summary>
	public static void Indent (bool stepIn) {

		if (pEnableLogging) {
			string sIndent = "    ";
			int iIndent = sIndent.Length;
			if (stepIn) {
				mIndentString.Append (sIndent);
			} else {
				if (mIndentString.Length > 4) {
					mIndentString.Remove (mIndentString.Length - iIndent, iIndent);
				} else {
					mIndentString.Remove (0, mIndentString.Length);
				}
			}
		}
	}

	public static void NewSession () {

		if (pEnableLogging) {
			mIndentString.Remove (0, mIndentString.Length);
			WriteLine ("//----------------------------------------------------------------//");
			WriteLine ("SESSION: {0}", DateTime.Now);
			WriteLine ();
		}
	}

	/// <summary>
	/// Any open sink is closed first, and purging runs before the new file is created so the new
	/// file is not deleted. The session key is written in the clear before the stream is wrapped,
	/// so a reader can recover the key and then decrypt the rest. AutoFlush pushes each write into
	/// the encrypting stream.
	/// </summary>
	public static void Open () {

		if (pEnableLogging) {
			if (pIsOpen) {
				Close ();
			}
			
			// purge logs
			PurgeLogs ();

			Directory.CreateDirectory (pLogFilePath);
			string filename = GetUniqueName ();
			
			Stream stream = File.Create (filename);
			mLogStream = stream;
			// the log is encrypted with a session key that is stored ahead of the log data
			TELVILIO.iSymmetricKey key = TELVILIO.CryptoMgr.pSingle.CreateSymmetricKey (TELVILIO.CryptTypeID.eSpecies.TRIPLEDES);
			key.GenerateParams ();
			TELVILIO.EncryptedSessionKey sessionKey = new TELVILIO.EncryptedSessionKey (key, TELVILIO.DeveloperPublicKey.Get ());
			TELVILIO.SerialMgr.SerialToStream (sessionKey, stream);
			Stream cryptStream = key.CreateSymStreamWriter (stream);
			mStreamWriter = new StreamWriter (cryptStream, Encoding.ASCII);
			mStreamWriter.AutoFlush = true;
			NewSession ();
		}
	}

	/// <summary>
	/// Deletes files starting with "taceo" with the log extension in the startup folder, and every
	/// log-extension file in the log folder. Failed deletions are ignored.
	/// </summary>
	private static void PurgeLogs () {

		if (pEnableLogging) {
			DirectoryInfo darClient = new DirectoryInfo(Application.StartupPath);
			FileInfo[] filesFound = darClient.GetFiles();
			foreach(FileInfo fi in filesFound)
			{
				if (fi.Name.StartsWith("taceo") && fi.Extension.EndsWith(DebugLog.pLogFileExt))
				{
					try{fi.Delete();} catch {}
				}
			}

			if (Directory.Exists(pLogFilePath))
			{
				darClient = new DirectoryInfo(pLogFilePath);
				filesFound = darClient.GetFiles();
				foreach(FileInfo fi in filesFound)
				{
					if(fi.Extension.EndsWith(DebugLog.pLogFileExt))
					{
						try{fi.Delete();} catch {}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes an empty line to each open sink without indentation.
	/// </summary>
	public static void WriteLine () {

		if (pEnableLogging) {
			if (pLogFile) {
				mStreamWriter.WriteLine ();
			}
			if (pLogString) {
				pTextWriter.WriteLine ();
			}
		}
	}

	/// <summary>
	/// This overload always indents.
	/// </summary>
	public static void WriteLine (string format, params object[] args) {

		if (pEnableLogging) {
			WriteLine (true, format, args);
		}
	}

	/// <summary>
	/// The indent is written as a separate string before the formatted line, to each sink that is
	/// open.
	/// </summary>
	public static void WriteLine (bool indent, string format, params object[] args) {

		if (pEnableLogging) {
			if (indent) {
				if (pLogFile) {
					mStreamWriter.Write (mIndentString.ToString ());
				}
				if (pLogString) {
					pTextWriter.Write (mIndentString.ToString ());
				}
			}
			if (pLogFile) {
				mStreamWriter.WriteLine (format, args);
			}
			if (pLogString) {
				pTextWriter.WriteLine (format, args);
			}
        }
	}

	private static void WriteString (string str)
	{
		if (pEnableLogging) {
			WriteString (true, str);
		}
	}

	/// <summary>
	/// Writes the text without ending the line, so BeginMethodEntry can continue on the same line.
	/// </summary>
	private static void WriteString (bool indent, string str) {

		if (pEnableLogging) {
			if (indent) {
				if (pLogFile) {
					mStreamWriter.Write (mIndentString.ToString ());
				}
				if (pLogString) {
					pTextWriter.Write (mIndentString.ToString ());
				}
			}
			if (pLogFile) {
				mStreamWriter.Write (str);
			}
			if (pLogString) {
				pTextWriter.Write (str);
			}
		}
	}

	/// <summary>
	/// Holds one four-space unit per open BeginMethodEntry level.
	/// </summary>
	private static StringBuilder mIndentString = new StringBuilder (256);
	/// <summary>
	/// Holds the formatted method names, so each EndMethodEntry pops the name from its matching
	/// begin.
	/// </summary>
	private static Stack        mMethodNameStack = new Stack ();

	/// <summary>Log entries are streamed to this if a requestor passes one in.</summary>
	public  static TextWriter  pTextWriter = null;
	///<summary>The filestream where log data is written.</summary>
	private static StreamWriter mStreamWriter = null;
	///<summary>enable/disable logging</summary>
	public static bool mEnableLogging = true;
	/// <summary>
	/// Keeps the raw file stream so that Close can close it after the encrypting writer.
	/// </summary>
	private static Stream mLogStream;
}
}
