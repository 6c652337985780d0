namespace TELVILIO.Interop.Win32
{
	/// <summary>
	/// Commands of SetJob (JOB_CONTROL_*).
	/// </summary>
	public enum JobControl : uint
	{
		DeletePrintJob = 5
	}
}
