// The host example: starts the game server stand-in (unless STANDIN_HOSTS is set), loads the Loading scene and reads
// one command a line from standard input until it ends. Run: dotnet run --project example
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Debug.LogHandler = line => Console.WriteLine("log: " + line);
            GameServer.Server server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STANDIN_HOSTS")))
            {
                server = new GameServer.Server();
                int port = server.Start(0);
                string hosts = new Uri(BaseProfile.IP).Host + "=127.0.0.1:" + port + ",8.8.8.8=127.0.0.1";
                Environment.SetEnvironmentVariable("STANDIN_HOSTS", hosts);
                Console.WriteLine("game server stand-in on 127.0.0.1:" + port + " (STANDIN_HOSTS=" + hosts + ")");
            }
            var host = new Host();
            host.Start();
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                string output = host.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            server?.Stop();
        }
    }
}
