// Stand-in for the product's servers: starts StandInServer on 127.0.0.1.
using System;

namespace Servers
{
	public class Program
	{
		/// <summary>
		/// Servers.exe port folder: answers on http://127.0.0.1:port/ until Enter is pressed (or,
		/// with no console input, until the process is stopped).
		/// </summary>
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: Servers.exe <port> <update folder>");
				return 1;
			}

			StandInServer server = new StandInServer(int.Parse(args[0]), args[1]);
			server.Start();
			Console.WriteLine("Serving on {0}", server.pBaseUrl);

			if (Console.In.ReadLine() == null)
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);

			server.Stop();
			return 0;
		}
	}
}
