// Stand-in for the game's server (BaseProfile.IP): starts the stand-in Server on 127.0.0.1.
// Run: dotnet run --project stubs/GameServer -- [port]   (port 8090 by default)
// Setting: env GAMESERVER_VERSION = the VERSION sent at login ("1.0.0" if unset).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server { Log = Console.WriteLine };
            int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 8090);
            Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + " (VERSION " + server.Version + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
