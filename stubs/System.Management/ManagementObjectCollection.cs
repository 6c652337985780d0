// Replacement for WMI's ManagementObjectCollection: the objects a query found.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management
{
	public class ManagementObjectCollection : ReadOnlyCollection<ManagementObject>
	{
		internal ManagementObjectCollection(IList<ManagementObject> objects)
			: base(objects)
		{
		}
	}
}
