/*
 * Queries WMI Win32_ComputerSystem for Name and returns the last non-null property value it finds,
 * or "My Computer" when the query yields none.
 */
using System;
using System.Management;


namespace ZalraRio
{
	public class ComputerName
	{
		public static string GetComputerName()
		{
			String compName = "My Computer";
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name "+"FROM Win32_ComputerSystem");

			ManagementObjectCollection collection = searcher.Get();
			foreach(ManagementObject item in collection)
			{
				foreach(PropertyData PC in item.Properties)
				{
					if(PC.Value != null)
					{
						compName = PC.Value.ToString();
					}
				}
			}
			
			return compName;
		}
	}
}
