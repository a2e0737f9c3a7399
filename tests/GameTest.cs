// Test base: each test starts from a clean engine stand-in, its own prefs file, the game's statics as at start,
// and the game server stand-in on a free port; it drives the host as a player does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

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

        static List<(FieldInfo field, object value)> firstStatics;

        /// <summary>
        /// The game's static fields back to their first values, as in a new process: taken once after every type
        /// initializer ran; an empty collection is replaced by a new one, an array by a copy.
        /// </summary>
        static void ResetStatics(Assembly assembly)
        {
            if (firstStatics == null)
            {
                firstStatics = new List<(FieldInfo, object)>();
                foreach (Type t in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) firstStatics.Add((f, f.GetValue(null)));
                }
            }
            foreach (var (f, value) in firstStatics)
                f.SetValue(null, value is Array a ? a.Clone()
                    : value is System.Collections.ICollection c && c.Count == 0 ? Activator.CreateInstance(value.GetType()) : value);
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

        /// <summary>Quits (prefs saved) and starts the game again as a new process on the same prefs.</summary>
        protected void Relaunch()
        {
            PlayerPrefs.Save();
            EngineHost.Reset();
            ResetStatics(typeof(Main).Assembly);
            StartGame();
        }

        /// <summary>Prefs as after the first launch (tutorial seen), so the start goes to the menu.</summary>
        protected static void TutorialSeen()
        {
            PlayerPrefs.SetInt("TutorialShown", 1);
            PlayerPrefs.SetInt("firstLaunch", 0);
            PlayerPrefs.Save();
        }

        protected static MajongGame Board { get { return (MajongGame)Game.instance; } }

        /// <summary>A left click on an object, as the host's click delivers it, then one frame.</summary>
        protected static void Click(GameObject go)
        {
            Vector2 at = go.transform is RectTransform || Camera.main == null ? (Vector2)go.transform.position : (Vector2)Camera.main.WorldToScreenPoint(go.transform.position);
            Assert.True(EngineHost.ClickObject(go, 0, at), "nothing to click at " + go.name);
            EngineHost.Frame();
        }

        /// <summary>
        /// Taps a free matching pair, found by the game's own rules: with dealOrder the next pair of the deal's order (the
        /// order in which the game took pairs off the full board, so following it never runs out of moves), else (or failing
        /// that) the first in board order; false when there is none.
        /// </summary>
        protected bool ClearPair(bool dealOrder = true)
        {
            MajongGame g = Board;
            var order = (System.Collections.IEnumerable)typeof(MajongGame).GetField("replayFillOrder", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            TileScript At(object pair, string end)
            {
                object p = pair.GetType().GetField(end).GetValue(pair);
                int F(string n) { return (int)p.GetType().GetField(n).GetValue(p); }
                return g.tiles.FirstOrDefault(t => t.r == F("r") && t.c == F("c") && t.l == F("l"));
            }
            var pairs = order.Cast<object>().Select(p => (a: At(p, "tp1"), b: At(p, "tp2"))).Where(p => p.a != null && p.b != null).Take(dealOrder ? 1 : 0)
                .Concat(g.tiles.SelectMany(a => g.tiles.Select(b => (a, b))));
            foreach (var (a, b) in pairs)
                if (a != b && g.CanSelect(a) && g.CanSelect(b) && g.AllowedTypes(a, b))
                {
                    Click(a.tileButton.gameObject);
                    Click(b.tileButton.gameObject);
                    Wait(0.6f);
                    return true;
                }
            return false;
        }

        /// <summary>Clears the whole board pair by pair (see ClearPair), then lets the finish come.</summary>
        protected void ClearBoard(bool dealOrder = true)
        {
            while (Board.tiles.Count > 0) Assert.True(ClearPair(dealOrder), "no free pair left");
            Wait(2);
        }

        public virtual void Dispose()
        {
            server.Stop();
            Debug.LogHandler = null;
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
