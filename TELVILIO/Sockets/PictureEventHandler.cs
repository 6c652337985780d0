/*
 * SocketServer raises it with the image decoded from a PictureFrame's bytes.
 */
using System.Drawing;

namespace TELVILIO.Sockets
{
	public delegate void PictureEventHandler(Image picture);
}
