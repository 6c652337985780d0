/*
 * SocketServer raises it with the page number read from a PageFrame.
 */
namespace TELVILIO.Sockets
{
	public delegate void PageEventHandler(int page);
}
