// Stand-in for the add-in extensibility interop assembly (Extensibility.dll): why the add-in is
// unloaded.
namespace Extensibility
{
	public enum ext_DisconnectMode
	{
		ext_dm_HostShutdown = 0,
		ext_dm_UserClosed = 1
	}
}
