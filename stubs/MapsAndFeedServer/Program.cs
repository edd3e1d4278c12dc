// Starts the stand-in server of LocalServer.cs: MapsAndFeedServer.exe <port> [feed file], until
// Ctrl+C or the process is ended.
using System;
using System.Threading;

namespace MapsAndFeedServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: MapsAndFeedServer.exe <port> [feed file]");
                return 1;
            }

            using (ManualResetEvent stop = new ManualResetEvent(false))
            using (LocalServer server = new LocalServer(port, args.Length > 1 ? args[1] : null))
            {
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                server.Start();
                Console.WriteLine("Serving map metadata, tiles and /feed.xml at {0}; Ctrl+C stops.", server.Address);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
