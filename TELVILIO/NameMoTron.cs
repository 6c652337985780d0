using System.Collections;

namespace TELVILIO
{
	/// <summary>
	/// Makes names that do not clash with those already taken.
	/// </summary>
	public class NameMoTron
	{
		/// <summary>
		/// The name itself when it is free, otherwise the name with the first free number:
		/// "Group", "Group (2)", "Group (3)", ...
		/// </summary>
		public static string SuggestUniqueName(string name, IList takenNames)
		{
			string candidate = name;

			for (int n = 2; takenNames.Contains(candidate); ++n)
				candidate = name + " (" + n + ")";

			return candidate;
		}
	}
}
