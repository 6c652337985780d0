// Replacement for WMI's ManagementObject: one instance, with the properties the query selected.
using System.Collections.Generic;

namespace System.Management
{
	public class ManagementObject
	{
		private PropertyData[] mProperties;

		internal ManagementObject(Dictionary<string, string> instance, string[] names)
		{
			mProperties = new PropertyData[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				string value;
				instance.TryGetValue(names[i], out value);
				mProperties[i] = new PropertyData(value);
			}
		}

		/// <summary>
		/// The selected properties, in the order the query names them.
		/// </summary>
		public PropertyData[] Properties
		{
			get { return mProperties; }
		}
	}
}
