using System.Text;

namespace TELVILIO
{
	/// <summary>
	/// Converts bytes to their hexadecimal text.
	/// </summary>
	public class HexConvert
	{
		public static string BytesToHexStr(byte[] bytes)
		{
			StringBuilder hex = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
			{
				hex.Append(b.ToString("X2"));
			}
			return hex.ToString();
		}
	}
}
