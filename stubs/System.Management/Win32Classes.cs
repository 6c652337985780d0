// The WMI classes the library queries, read from this machine: Win32_BIOS and Win32_BaseBoard
// from /sys/class/dmi/id, Win32_Processor from /proc/cpuinfo (one instance for each physical
// processor), Win32_VideoController from the display devices (cardN) under /sys/class/drm, and
// Win32_ComputerSystem from the host name. A value the machine does not give, or lets no one
// read, is null (VideoProcessor always: the kernel names no chip); a class with nothing to read
// has no instance.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
	internal static class Win32Classes
	{
		private const string kDmi = "/sys/class/dmi/id/";
		private const string kDrm = "/sys/class/drm/";

		internal static List<Dictionary<string, string>> Instances(string className)
		{
			List<Dictionary<string, string>> instances = new List<Dictionary<string, string>>();
			switch (className.ToLowerInvariant())
			{
				case "win32_bios":
					Add(instances, "Version", Read(kDmi + "bios_version"), "SerialNumber", Read(kDmi + "product_serial"),
						"Manufacturer", Read(kDmi + "bios_vendor"));
					break;
				case "win32_baseboard":
					Add(instances, "Manufacturer", Read(kDmi + "board_vendor"), "Product", Read(kDmi + "board_name"),
						"SerialNumber", Read(kDmi + "board_serial"));
					break;
				case "win32_processor":
					AddProcessors(instances);
					break;
				case "win32_videocontroller":
					AddVideoControllers(instances);
					break;
				case "win32_computersystem":
					Add(instances, "Name", Environment.MachineName);
					break;
				default:
					throw new NotSupportedException("WMI class not answered here: " + className);
			}
			return instances;
		}

		private static void AddProcessors(List<Dictionary<string, string>> instances)
		{
			List<string> seen = new List<string>();
			foreach (string block in Regex.Split(Read("/proc/cpuinfo") ?? "", "\n\\s*\n"))
			{
				Dictionary<string, string> fields = Fields(block, ':');
				string physical = Field(fields, "physical id") ?? "";
				if (!fields.ContainsKey("processor") || seen.Contains(physical))
					continue;
				seen.Add(physical);
				// x86 names family, model and stepping; ARM its architecture, part and revision
				string family = Field(fields, "cpu family") ?? Field(fields, "CPU architecture");
				string model = Field(fields, "model") ?? Field(fields, "CPU part");
				string stepping = Field(fields, "stepping") ?? Field(fields, "CPU revision");
				Add(instances, "Name", Field(fields, "model name"),
					"Description", family == null ? null : String.Format("Family {0} Model {1} Stepping {2}", family, model, stepping));
			}
		}

		private static void AddVideoControllers(List<Dictionary<string, string>> instances)
		{
			List<int> cards = new List<int>();
			if (Directory.Exists(kDrm))
			{
				foreach (string entry in Directory.GetFileSystemEntries(kDrm, "card*"))
				{
					Match card = Regex.Match(Path.GetFileName(entry), "^card([0-9]+)$");
					if (card.Success)
						cards.Add(int.Parse(card.Groups[1].Value));
				}
			}
			cards.Sort();
			foreach (int card in cards)
			{
				Dictionary<string, string> device = Fields(Read(kDrm + "card" + card + "/device/uevent") ?? "", '=');
				string pciId = Field(device, "PCI_ID");
				Add(instances, "DeviceID", "VideoController" + (instances.Count + 1),
					"PNPDeviceID", pciId == null ? null : "PCI\\VEN_" + pciId.Replace(":", "&DEV_") + "\\" + Field(device, "PCI_SLOT_NAME"));
			}
		}

		/// <summary>
		/// Adds an instance with the given names and values, unless every value is null.
		/// </summary>
		private static void Add(List<Dictionary<string, string>> instances, params string[] namesAndValues)
		{
			Dictionary<string, string> instance = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < namesAndValues.Length; i += 2)
			{
				if (namesAndValues[i + 1] != null)
					instance[namesAndValues[i]] = namesAndValues[i + 1];
			}
			if (instance.Count > 0)
				instances.Add(instance);
		}

		/// <summary>
		/// The "name separator value" lines of a text.
		/// </summary>
		private static Dictionary<string, string> Fields(string text, char separator)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string line in text.Split('\n'))
			{
				int at = line.IndexOf(separator);
				if (at > 0)
					fields[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
			}
			return fields;
		}

		private static string Field(Dictionary<string, string> fields, string name)
		{
			string value;
			return fields.TryGetValue(name, out value) && value.Length > 0 ? value : null;
		}

		/// <summary>
		/// The file's text, or null when it is missing, empty or not readable.
		/// </summary>
		private static string Read(string path)
		{
			try
			{
				string text = File.ReadAllText(path).Trim();
				return text.Length > 0 ? text : null;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
