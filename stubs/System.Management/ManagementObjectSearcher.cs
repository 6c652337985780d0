// Replacement for WMI's ManagementObjectSearcher: a query "SELECT <properties> FROM <class>",
// answered by Get from what this machine tells (see Win32Classes).
namespace System.Management
{
	public class ManagementObjectSearcher
	{
		private string[] mProperties;
		private string mClass;

		public ManagementObjectSearcher(string queryString)
		{
			string query = queryString.Trim();
			int from = query.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
			if (!query.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase) || from < 0)
				throw new ArgumentException("Not a query of the form SELECT <properties> FROM <class>: " + queryString);
			mProperties = query.Substring(7, from - 7).Split(',');
			for (int i = 0; i < mProperties.Length; i++)
				mProperties[i] = mProperties[i].Trim();
			mClass = query.Substring(from + 6).Trim();
		}

		/// <summary>
		/// One object for each instance of the class on this machine, with the selected properties.
		/// </summary>
		public ManagementObjectCollection Get()
		{
			return new ManagementObjectCollection(Win32Classes.Instances(mClass).ConvertAll(instance => new ManagementObject(instance, mProperties)));
		}
	}
}
