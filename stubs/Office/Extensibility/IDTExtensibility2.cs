// Stand-in for the add-in extensibility interop assembly (Extensibility.dll): the interface an
// Office host calls on a COM add-in as it loads, starts, and unloads it (the calls the stand-in
// host makes).
using System;

namespace Extensibility
{
	public interface IDTExtensibility2
	{
		void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
		void OnStartupComplete(ref Array custom);
	}
}
