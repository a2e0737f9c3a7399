// Stand-in for the game's server (BaseProfile.IP): starts the stand-in Server on 127.0.0.1.
// Run: dotnet run --project stubs/GameServer -- [port]   (port 8090 by default)
// Setting: env GAMESERVER_VERSION = the VERSION sent at login ("1.0.0" if unset).
// A date and time typed on its input (e.g. 2026-12-18 23:59:30) sets the server's clock, which runs on from it.
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new Server { Log = Console.WriteLine };
            TimeSpan offset = TimeSpan.Zero;
            server.Now = () => DateTime.Now + offset;
            int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 8090);
            Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + " (VERSION " + server.Version + ")");
            for (string line; (line = Console.ReadLine()) != null;)
                if (DateTime.TryParse(line, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime at))
                {
                    offset = at - DateTime.Now;
                    Console.WriteLine("server clock " + server.Now().ToString("s"));
                }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
