using System.Resources;

namespace ZalraRio
{
	/// <summary>
	/// The product's string table: reads the strings resource shipped with the library. A key the
	/// resource does not hold is returned as it is.
	/// </summary>
	public class Blather
	{
		private static ResourceManager mResources =
			new ResourceManager("ZalraRio.Blather", typeof(Blather).Assembly);

		public static string String(string key)
		{
			string value = mResources.GetString(key);
			return value == null ? key : value;
		}

		/// <summary>
		/// The value with its {0}, {1}, ... filled from args.
		/// </summary>
		public static string String(string key, params object[] args)
		{
			return string.Format(String(key), args);
		}

		/// <summary>
		/// A list entry holds its items separated by ';' (a key the resource does not hold is
		/// itself the one item, as in String).
		/// </summary>
		public static string[] StringArray(string key)
		{
			return String(key).Split(';');
		}
	}
}
