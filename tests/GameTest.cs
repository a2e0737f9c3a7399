// Test base: each test starts from a clean engine stand-in, its own prefs file, the game's statics as at start,
// and the game server stand-in on a free port; it drives the host as a player does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly Host host = new Host();
        protected readonly GameServer.Server server = new GameServer.Server();
        protected readonly List<string> log = new List<string>();
        readonly string dir = Directory.CreateTempSubdirectory("mahjong").FullName;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("STANDIN_PREFS", Path.Combine(dir, "prefs"));
            Environment.SetEnvironmentVariable("STANDIN_DEVICE_ID", "device-" + Guid.NewGuid().ToString("N"));
            int port = server.Start(0);
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", "mj.gameserver.example=127.0.0.1:" + port + ",8.8.8.8=127.0.0.1");
            EngineHost.Reset();
            ResetStatics(typeof(Main).Assembly);
            Debug.LogHandler = line => log.Add(line);
        }

        /// <summary>The game's static fields back to their first values, as in a new process.</summary>
        static void ResetStatics(Assembly assembly)
        {
            foreach (Type t in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                t.TypeInitializer?.Invoke(null, null);
            }
        }

        protected string Do(string command) { return host.Execute(command); }
        protected void Wait(float seconds) { EngineHost.Run(seconds); }
        protected string Scene { get { return EngineHost.ActiveScene; } }
        protected string Texts() { return Do("texts"); }

        /// <summary>Starts the game as the host does and runs until the menu (or the first game) is up.</summary>
        protected void StartGame(float seconds = 10)
        {
            host.Start();
            Wait(seconds);
        }

        public virtual void Dispose()
        {
            server.Stop();
            Debug.LogHandler = null;
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
