// Backend stand-in: starts the loopback server on the port given by args or BACKEND_PORT (default: a free one).
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int.TryParse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BACKEND_PORT"), out int port);
            using (var server = BackendServer.Start(port))
            {
                Console.WriteLine($"Backend listening on {server.BaseUrl}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
