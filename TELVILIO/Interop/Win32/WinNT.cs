/*
 * Holds Win32 access-right bit masks and wait-status codes as constants nested in WinNT.Constants,
 * so interop code can combine them and compare native results against them.
 */
namespace TELVILIO.Interop.Win32
{
	public class WinNT
	{
		public class Constants
		{
			public const ulong DELETE                         = (0x00010000L);
			public const ulong READ_CONTROL                   = (0x00020000L);
			public const ulong WRITE_DAC                      = (0x00040000L);
			public const ulong WRITE_OWNER                    = (0x00080000L);
			public const ulong SYNCHRONIZE                    = (0x00100000L);

			/// <summary>
			/// This is the OR of DELETE, READ_CONTROL, WRITE_DAC and WRITE_OWNER: 0x10000 | 0x20000
			/// | 0x40000 | 0x80000 = 0xF0000.
			/// </summary>
			public const ulong STANDARD_RIGHTS_REQUIRED       = (0x000F0000L);

			public const ulong STANDARD_RIGHTS_READ           = (READ_CONTROL);

			public const ulong STANDARD_RIGHTS_WRITE          = (READ_CONTROL);

			public const ulong STANDARD_RIGHTS_EXECUTE        = (READ_CONTROL);

			/// <summary>
			/// This adds SYNCHRONIZE (0x100000) to STANDARD_RIGHTS_REQUIRED (0xF0000), giving
			/// 0x1F0000.
			/// </summary>
			public const ulong STANDARD_RIGHTS_ALL            = (0x001F0000L);

			public const ulong SPECIFIC_RIGHTS_ALL            = (0x0000FFFF);

			public const uint STATUS_WAIT_0                  = 0x00000000;
	
			public const uint STATUS_ABANDONED_WAIT_0        = 0x00000080;
		}
	}
}
