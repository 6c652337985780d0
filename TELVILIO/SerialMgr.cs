/*
 * Reads and writes object graphs with BinaryFormatter to and from byte arrays, streams and files,
 * and offers helpers that pull versioned or optional fields out of SerializationInfo.
 * Deserialization goes through the shared Binder, which maps names registered via
 * RegisterTypeRemap to types and refuses types outside the registered assemblies, enums and a
 * short framework list. Every serialize or deserialize call sets the static mSerialInProgress
 * flag, during which objects may queue themselves through RegisterPostSerial. After the formatter
 * returns, PostSerial calls each queued object with the direction and empties the queue. The flag
 * and the queue are static and shared by all callers.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ZalraRio;

namespace TELVILIO {
	public class SerialMgr {
		/// <summary>
		/// Single shared binder placed on every deserializing formatter here, so remaps registered
		/// on it affect all later reads.
		/// </summary>
		public static Binder pBinder = new Binder ();

		public sealed class Binder :  SerializationBinder {
			public Binder () {
			}

			public Type pDefaultType;
			
			// Handle the bindToType event that gets fired during
			// deserialization of an object
			public override Type  BindToType (string assemblyName, string typeName) {
				
				// Lookup order is the registered name table, then the bare type name, then
				// pDefaultType, then name plus assembly; the first non-null result is kept, so a
				// set pDefaultType is used before the assembly-qualified lookup is tried.
				Type typ = null;
				//check for deserializer in our typematcher first!
				if (this.mTypeDictionary.Contains (typeName)) {
					typ = (Type) this.mTypeDictionary[typeName];
				}

				if (typ == null) {
					// Get the type using the fully qualified type name
					typ = System.Type.GetType (string.Format (typeName), false);
				}

				if (typ == null && pDefaultType != null) {
					typ = pDefaultType;
				}
				if (typ == null) {
					// try to use the assemblyname to load the type
					typ = System.Type.GetType (string.Format ("{0}, {1}", typeName, assemblyName), false);
				}
				
				// Only the product's own types, enums and the framework types its fields hold are
				// made; any other type the bytes name is refused like an unknown one.
				if (typ != null && !IsAllowed (typ)) {
					typ = null;
				}

				// An unresolved or refused type is logged with both names and reported through
				// ErrEnum.Assert before null is returned.
				if (typ == null) {
					DebugLog.WriteLine ("//----------------------------------------------------------------//");
					DebugLog.WriteLine ("SERIALIZATION ERROR:");
					DebugLog.WriteLine ("No match found for {0}, {1}", typeName, assemblyName);
					DebugLog.WriteLine ("//----------------------------------------------------------------//");
					DebugLog.WriteLine ();

					ErrEnum.Assert (false);
				}

				return typ;
			}

			public void  RegisterTypeRemap (TELVILIO.iSerial serial) {
				RegisterTypeRemap (serial.pSerialName, serial.GetType ());
			}

			public void  RegisterTypeRemap (string serialName, System.Type type) {
				// The first type registered under a name is kept; later registrations only add
				// their assembly to the allowed set.
				if (!this.mTypeDictionary.Contains (serialName))
					this.mTypeDictionary[serialName] = type;
				this.mAssemblies[type.Assembly] = true;
			}

			private bool  IsAllowed (Type type) {
				// Any type in a registered assembly passes, not only the remapped ones.
				return type.IsEnum || this.mAssemblies.Contains (type.Assembly) || Array.IndexOf (mFrameworkTypes, type) >= 0;
			}

			private IDictionary  mTypeDictionary = new HybridDictionary ();
			private IDictionary  mAssemblies = new Hashtable ();
			private static readonly Type[]  mFrameworkTypes = { typeof (Hashtable), typeof (ArrayList), typeof (Guid), typeof (Version), typeof (System.Drawing.Size), typeof (System.Drawing.Point) };
		}

		public static void  CopyStream (Stream inStream, Stream outStream, long length) {
			const int dumpSize = 256;
			byte[] rb = new byte[dumpSize];

			long bytesToRead = length;
			// Copies at most length bytes in 256-byte chunks and stops early when Read returns
			// zero; e.g. length 600 gives reads of 256, 256 and 88.
			while (bytesToRead > 0) {
				int bytesRead = dumpSize;
				if (bytesRead > bytesToRead)
					bytesRead = (int) bytesToRead;

				bytesRead = inStream.Read (rb, 0, bytesRead);
				if (bytesRead <= 0)
					break;
				outStream.Write (rb, 0, bytesRead);
				bytesToRead -= bytesRead;
			}
		}

		public static int  GetClassVersion (string serialName, SerializationInfo serializationInfo) {
			try {
				// Reads the int stored under serialName; data written without that entry yields
				// version 0.
				int version = serializationInfo.GetInt32 (serialName);

				return version;
			} catch (SerializationException) {
			}
			return 0;
		}

		public static object  GetField (SerializationInfo serializationInfo, string name, object defaultValue) {
			ErrEnum.Assert (defaultValue != null);
			// The runtime type of defaultValue picks the field type, so it must be non-null.
			Type type = defaultValue.GetType ();
			return GetField (serializationInfo, name, defaultValue, type);
		}

		public static object  GetField (SerializationInfo serializationInfo, string name, object defaultValue, Type fieldType) {
			try {
				// Any failure, such as a missing name or an unconvertible value, returns
				// defaultValue instead.
				return serializationInfo.GetValue (name, fieldType);
			} catch (Exception) {
			}
			return defaultValue;
		}

		// process list of objects with the post serial interface
		private static void  PostSerial (bool deserialize) {
			foreach (iPostSerial postSerial in mPostSerialList) {
				postSerial.PostSerial (deserialize);
			}
			// Clearing stops objects queued in one call from being run again by the next.
			mPostSerialList.Clear ();
		}

		// call this function from the constructor of a linked serializable object
		public static void  RegisterPostSerial (iPostSerial postSerial) {
			// Outside a serialize or deserialize call the object is not queued and never receives
			// PostSerial.
			if (mSerialInProgress) {
				mPostSerialList.Add (postSerial);
			}
		}

		public static object  SerialFromBytes (byte[] bytes) {
			DebugLog.BeginMethodEntry ("SerialMgr.SerialFromBytes ()");

			MemoryStream stream = new MemoryStream (bytes);
			BinaryFormatter bf = new BinaryFormatter ();
            bf.Binder = pBinder;
			DebugLog.EndMethodEntry ();
			object retVal = null;
			mSerialInProgress = true;
			// Any formatter error is swallowed, so a bad byte array gives null; queued objects are
			// still processed and the flag is reset.
			try {
				retVal = bf.Deserialize (stream);
            } catch {
				// nothing we can do
			}
			PostSerial (true);
			mSerialInProgress = false;
			return retVal;
		}

		public static object  SerialFromFile (string filename) {

			DebugLog.BeginMethodEntry ("SerialMgr.SerialFromFile ( {0} )", filename);
			Stream stream = null;
			try {
				stream = System.IO.File.Open (filename,
					System.IO.FileMode.Open,
					System.IO.FileAccess.Read,
					System.IO.FileShare.Read);
			} catch {
				DebugLog.WriteLine ("Problem opening stream!");
				DebugLog.EndMethodEntry ();
				// A file that cannot be opened returns null rather than throwing.
				return null;
			}
			object retVal = null;
			try {
				retVal = SerialFromStream(stream);
			} catch {
				stream.Close();
				ErrEnum.Assert (false, ErrEnum.eType.OPERATION_FAILED);
			}
			stream.Close ();
			
			DebugLog.EndMethodEntry ();
			return retVal;
		}

		public static object  SerialFromStream (Stream stream) {

			DebugLog.BeginMethodEntry ("SerialMgr.SerialFromStream ()");
			BinaryFormatter bf = new BinaryFormatter ();
            bf.Binder = pBinder;
			DebugLog.EndMethodEntry ();
			mSerialInProgress = true;
			object retVal = bf.Deserialize (stream);
			PostSerial (true);
			mSerialInProgress = false;
			return retVal;
		}

		public static byte[] SerialToBytes (object serial) {

			MemoryStream ms = new MemoryStream ();
			BinaryFormatter bf = new BinaryFormatter ();
			mSerialInProgress = true;
			// Serialization sets no binder; only the reading methods use pBinder.
			bf.Serialize(ms, serial);
	        PostSerial(false);
			mSerialInProgress = false;

			// Trimming Capacity to Length makes GetBuffer return an array of exactly the written
			// size; e.g. 300 bytes written into a 512-byte buffer come back as a 300-byte array.
			ms.Capacity = (int)ms.Length;
            return ms.GetBuffer ();
		}

		public static void SerialToFile (string filename, object serial) {

			// first, create the directly to save the file to in case it does not exist.
			System.IO.FileInfo fi = new FileInfo(filename);
			// Creates any missing folders; FileMode.Create then replaces an existing file.
			Directory.CreateDirectory(fi.Directory.FullName);

			Stream file = System.IO.File.Open(filename, System.IO.FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter ();
			mSerialInProgress = true;
			bf.Serialize(file, serial);
            PostSerial(false);
			mSerialInProgress = false;
			file.Close ();
		}

		public static Stream  SerialToStream (object serial) {

			MemoryStream ms = new MemoryStream ();
			BinaryFormatter bf = new BinaryFormatter ();
			mSerialInProgress = true;
			bf.Serialize(ms, serial);
	        PostSerial(false);
			mSerialInProgress = false;
			// Rewinds so the caller can read the returned stream from the start.
			ms.Position = 0;
			return ms;
		}

		public static void SerialToStream (object serial, Stream stream) {

			BinaryFormatter bf = new BinaryFormatter ();
			mSerialInProgress = true;
			// The caller's stream is not closed here and is left positioned after the written
			// data.
			bf.Serialize(stream, serial);
            PostSerial(false);
			mSerialInProgress = false;
		}

		// returns temp file path
		public static string SerialToTempFile (object obj) {

			// GetTempFileName creates an empty file, which SerialToFile then overwrites.
			string path = System.IO.Path.GetTempFileName();
			SerialToFile (path, obj);
			return path;
		}

		public static string SerialToTempFile (object obj, string filename) {

			string temp = System.IO.Path.GetTempFileName();
			// since GetTempFileName creates the file, use the directory it creates so we can save all email attachments together.
			System.IO.File.Delete(temp);
			System.IO.Directory.CreateDirectory(temp);
			
			// tweak the path to have the right file extension...
			System.Text.StringBuilder sb = new System.Text.StringBuilder (temp.Length + filename.Length + 1);
			// The file goes inside a directory named like the temp file, so filename keeps its own
			// name and extension; e.g. temp X.tmp becomes a folder X.tmp holding X.tmp plus
			// separator plus report.dat.
			sb.Append (temp);
			sb.Append (System.IO.Path.DirectorySeparatorChar);
			sb.Append (filename);
			temp = sb.ToString ();
			SerialToFile (temp, obj);
			return temp;
		}

		//member variables
		private static bool mSerialInProgress = false;
		/// <summary>
		/// Queue of objects waiting for PostSerial at the end of the current call.
		/// </summary>
		private static System.Collections.IList  mPostSerialList = new LinkedList ();
	}
}
