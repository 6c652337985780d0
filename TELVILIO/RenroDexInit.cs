namespace TELVILIO
{
	/// <summary>
	/// Readies the serializer for the licence, alias and address book files before the licence
	/// client reads them.
	/// </summary>
	public class RenroDexInit
	{
		static public void Init()
		{
			TELVILIOCommonLibInit.Init();
			TELVILIOLicenseClientInit.Init();
		}
	}
}
