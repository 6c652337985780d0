// Stand-in for Excel's creatable Application class.
namespace Excel
{
	public class ApplicationClass : Application
	{
	}
}
