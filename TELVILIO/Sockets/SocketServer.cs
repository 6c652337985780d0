using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZalraRio;

namespace TELVILIO.Sockets
{
	/// <summary>
	/// Receives the pages of one print job from the virtual printer, on a thread of its own.
	/// The printer side connects to 127.0.0.1:Port and sends frames: a kind and a length (4 bytes
	/// each, little-endian), then length bytes of data:
	///   PageFrame: the 4-byte number of the page it starts (raises Page),
	///   PictureFrame: the page as an image file, PNG (raises Picture),
	///   DoneFrame: the job is over; serving stops.
	/// After each frame the server answers one byte: GoOn, Cancel (the job is to be dropped) or
	/// Stopped (no job will be printed). NotDoneYet stays true until serving stops.
	/// </summary>
	public class SocketServer
	{
		public enum eAppEvents { Import }

		public const int Port = 9190;
		public const int PageFrame = 1;
		public const int PictureFrame = 2;
		public const int DoneFrame = 3;
		public const byte GoOn = 0;
		public const byte Cancel = 1;
		public const byte Stopped = 2;

		public event PageEventHandler Page;
		public event PictureEventHandler Picture;

		/// <summary>
		/// Set by the thread that waits for the pages; the printer side is told at its next frame.
		/// </summary>
		public volatile bool OtherThreadWantsToCancel;

		private volatile bool mNotDoneYet = true;
		private volatile bool mPrintingStopped;
		private TcpListener mListener;
		private TcpClient mClient;
		private Thread mThread;

		/// <param name="backlog">Connections the listener holds before it accepts them.</param>
		public SocketServer(int backlog)
		{
			mListener = new TcpListener(IPAddress.Loopback, Port);
			mListener.Start(backlog);
			mThread = new Thread(new ThreadStart(Serve));
			mThread.IsBackground = true;
			mThread.Start();
		}

		public bool NotDoneYet
		{
			get { return mNotDoneYet; }
		}

		public static void Message(string message)
		{
			DebugLog.WriteLine("SocketServer: {0}", message);
		}

		public void ReportEvent(eAppEvents appEvent)
		{
			Message("application event " + appEvent);
		}

		/// <summary>
		/// Tells the printer side that nothing will be printed, now if it is connected, else when
		/// it connects.
		/// </summary>
		public void NotifyPrintingStopped(object sender)
		{
			mPrintingStopped = true;
			TcpClient client = mClient;
			try
			{
				if (client != null)
				{
					client.GetStream().WriteByte(Stopped);
				}
			}
			catch (Exception e)
			{
				Message("could not tell the printer that printing stopped: " + e.Message);
			}
		}

		/// <summary>
		/// Stops listening; the serving thread ends once the connection it serves closes.
		/// </summary>
		public void QuitPumpingEvents(object sender)
		{
			mListener.Stop();
			mNotDoneYet = false;
		}

		/// <summary>
		/// Stops serving at once, closing the connection and ending the serving thread.
		/// </summary>
		public void StopServingKillThread()
		{
			mListener.Stop();
			TcpClient client = mClient;
			if (client != null)
			{
				client.Close();
			}
			if (!mThread.Join(1000))
			{
				mThread.Abort();
			}
			mNotDoneYet = false;
		}

		private void Serve()
		{
			try
			{
				while (mNotDoneYet)
				{
					mClient = mListener.AcceptTcpClient();
					using (mClient)
					{
						if (mPrintingStopped)
						{
							mClient.GetStream().WriteByte(Stopped);
							break;
						}
						if (ServeClient(mClient.GetStream()))
						{
							break;
						}
					}
					mClient = null;
				}
			}
			catch (Exception e)
			{
				Message("serving ended: " + e.Message);
			}
			mNotDoneYet = false;
		}

		/// <summary>
		/// Reads frames until the connection closes (false) or the job ends or is canceled (true).
		/// </summary>
		private bool ServeClient(NetworkStream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			while (true)
			{
				int kind;
				try
				{
					kind = reader.ReadInt32();
				}
				catch (EndOfStreamException)
				{
					return false;
				}
				byte[] data = reader.ReadBytes(reader.ReadInt32());
				if (kind == PageFrame && Page != null)
				{
					Page(BitConverter.ToInt32(data, 0));
				}
				else if (kind == PictureFrame && Picture != null)
				{
					Picture(Image.FromStream(new MemoryStream(data)));
				}
				if (kind == DoneFrame)
				{
					stream.WriteByte(GoOn);
					return true;
				}
				if (OtherThreadWantsToCancel)
				{
					stream.WriteByte(Cancel);
					return true;
				}
				stream.WriteByte(mPrintingStopped ? Stopped : GoOn);
			}
		}
	}
}
