// Stand-in server program for the product's card server, its update server and the cloud OCR services
// (Baidu and Tencent business-card recognition). It binds to 127.0.0.1 only and keeps its state in memory.
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        /// <summary>
        /// Options: --port N (default 8090), --releases DIR (update packages), --ads DIR (banner pictures),
        /// --org FILE (organisation data, JSON), --client-version V (newest client version).
        /// </summary>
        public static void Main(string[] args)
        {
            var options = new ServerOptions();
            int port = 8090;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--releases": options.ReleaseFolder = args[i + 1]; break;
                    case "--ads": options.AdFolder = args[i + 1]; break;
                    case "--org": options.OrganizationFile = args[i + 1]; break;
                    case "--client-version": options.ClientVersion = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return;
                }
            }
            var server = new Server(options);
            server.Outbox.Sent += message => Console.WriteLine("outbox: " + message);
            server.Start(port);
            Console.WriteLine("stand-in server on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
