/*
 * Holds Win32 status codes as unsigned constants in the nested Constants class, so interop results
 * can be compared by name.
 */
namespace TELVILIO.Interop.Win32
{
	public class WinError
	{
		#region	Constants
		public class Constants
		{
			// Error codes from WINERROR.H
			public const uint   NO_ERROR                        = 0;
			public const uint   ERROR_FILE_NOT_FOUND            = 2;
			public const uint   ERROR_ACCESS_DENIED             = 5;
			public const uint   ERROR_INVALID_HANDLE            = 6;
			public const uint	ERROR_INVALID_DATA				= 13;		
			public const uint   ERROR_INVALID_PARAMETER         = 87;
			public const uint   ERROR_INSUFFICIENT_BUFFER       = 122;
			public const uint   ERROR_INVALID_LEVEL             = 124;
			/// <summary>
			/// Wait functions return this code when their timeout elapses.
			/// </summary>
			public const uint	WAIT_TIMEOUT					= 258;
		}
		#endregion
	}
}
