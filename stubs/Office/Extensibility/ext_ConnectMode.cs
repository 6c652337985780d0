// Stand-in for the add-in extensibility interop assembly (Extensibility.dll): how the add-in was
// loaded.
namespace Extensibility
{
	public enum ext_ConnectMode
	{
		ext_cm_Startup = 1
	}
}
