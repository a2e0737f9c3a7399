// Stand-in for the game's server: answers the form POSTs the scripts send to BaseProfile.IP,
// keeping its players in memory by DEVICE_ID. A minimal HTTP/1.1 server on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace GameServer
{
    public class Player
    {
        public string Uid, Name = "Player", Day, Month;
        public int Tiles = 2, DayScore, DayTime, PrevScore, PrevTime, MonthScore, AllTimeScore;
        public int[] Cards = new int[8];
        public bool AlreadyEntry;
    }

    public class Server
    {
        public string Version = Environment.GetEnvironmentVariable("GAMESERVER_VERSION") ?? "1.0.0";
        public string DailyFile = Path.Combine(AppContext.BaseDirectory, "daily.xml");
        public Func<DateTime> Now = () => DateTime.Now;
        public Action<string> Log;
        public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        TcpListener listener;

        /// <summary>Listens on 127.0.0.1:port (0: a free port) and returns the bound port.</summary>
        public int Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var l = listener;
            Task.Run(() =>
            {
                while (true)
                {
                    TcpClient c;
                    try { c = l.AcceptTcpClient(); } catch { return; }
                    Task.Run(() => Serve(c));
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop() => listener?.Stop();

        void Serve(TcpClient client)
        {
            using (client)
            using (var s = client.GetStream())
            {
                try
                {
                    var buf = new List<byte>();
                    var chunk = new byte[4096];
                    int end, n;
                    while ((end = HeaderEnd(buf)) < 0)
                    {
                        if ((n = s.Read(chunk)) == 0) return;
                        buf.AddRange(chunk.Take(n));
                    }
                    var head = Encoding.ASCII.GetString(buf.ToArray(), 0, end).Split("\r\n");
                    int len = 0;
                    foreach (var h in head.Skip(1))
                    {
                        var kv = h.Split(':', 2);
                        if (kv.Length < 2) continue;
                        if (kv[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) len = int.Parse(kv[1].Trim());
                        if (kv[0].Trim().Equals("Expect", StringComparison.OrdinalIgnoreCase)) s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    }
                    var body = buf.Skip(end + 4).ToList();
                    while (body.Count < len && (n = s.Read(chunk)) > 0) body.AddRange(chunk.Take(n));
                    string target = head[0].Split(' ')[1];
                    if (!target.StartsWith("/")) target = new Uri(target).PathAndQuery;
                    string path = target.Split('?')[0];
                    string text = Handle(path, ParseForm(Encoding.UTF8.GetString(body.ToArray(), 0, Math.Min(len, body.Count))));
                    Log?.Invoke(path + " -> " + (text.Length > 120 ? text.Substring(0, 120) + "..." : text));
                    var bytes = Encoding.UTF8.GetBytes(text);
                    s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
                    s.Write(bytes);
                }
                catch (Exception e) when (e is IOException || e is SocketException) { }
            }
        }

        static int HeaderEnd(List<byte> b)
        {
            for (int i = 0; i + 3 < b.Count; i++)
                if (b[i] == '\r' && b[i + 1] == '\n' && b[i + 2] == '\r' && b[i + 3] == '\n') return i;
            return -1;
        }

        static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return form;
        }

        /// <summary>The text answered for a POST to path with these form fields.</summary>
        public string Handle(string path, Dictionary<string, string> form)
        {
            if (!form.TryGetValue("DEVICE_ID", out var id) || id == "") return "error: no DEVICE_ID";
            lock (Players)
            {
                DateTime now = Now();
                switch (path)
                {
                    case "/Get_DailyLevel":
                    case "/checkLevel": return DailyLevel(now);
                    case "/Get_NextLevelDelay": return Math.Ceiling((now.Date.AddDays(1) - now).TotalMilliseconds).ToString();
                    case "/Get_Date": return "{\"DateTime\":\"" + now.Day + ":" + (now.Month - 1) + ":" + now.Year + "-" + now.Hour + ":" + now.Minute + ":" + now.Second + "\"}";
                    case "/Get_AllUsersScore":
                        foreach (var q in Players.Values) Roll(q, now);
                        return string.Join(" ", Players.Values.Select(q => "{\"UID\":\"" + q.Uid + "\",\"NAME\":\"" + Uri.EscapeDataString(q.Name) +
                            "\",\"COUNT_SCORE\":\"" + q.DayScore + "\",\"TIME_SPENDED\":\"" + q.DayTime +
                            "\",\"PREW_SCORE\":\"" + q.PrevScore + "\",\"PREW_TIME_SPENDED\":\"" + q.PrevTime + "\",\"COUNT_SCORE_MONTH\":\"" + q.MonthScore + "\",\"COUNT_SCORE_ALLTIME\":\"" + q.AllTimeScore + "\"}"));
                }
                bool exist = Players.TryGetValue(id, out var p);
                if (path == "/Get_LoginRequest" && !exist) Players[id] = p = new Player { Uid = (Players.Count + 1).ToString() };
                if (p == null) return "error: unknown player";
                Roll(p, now);
                string v(string key) => form.TryGetValue(key, out var x) ? x : null;
                switch (path)
                {
                    case "/Get_LoginRequest":
                        return "{\"UID\":\"" + p.Uid + "\",\"NAME\":\"" + Uri.EscapeDataString(p.Name) + "\",\"TILES\":\"" + p.Tiles + "\",\"CARDS\":[" +
                            string.Join(",", p.Cards) + "],\"VERSION\":\"" + Version + "\",\"EXIST\":" + (exist ? "true" : "false") + "}";
                    case "/Get_DailyActivity": return "{\"ALREADY_ENTRY\":\"" + (p.AlreadyEntry ? "true" : "false") + "\"}";
                    case "/Set_DailyActivity":
                        if (!bool.TryParse(v("ALREADY_ENTRY"), out p.AlreadyEntry)) return "error: bad ALREADY_ENTRY";
                        return "ok";
                    case "/Set_UserName":
                        if (string.IsNullOrEmpty(v("NAME"))) return "error: bad NAME";
                        p.Name = v("NAME");
                        return "ok";
                    case "/Set_Tiles":
                        if (!int.TryParse(v("COUNT_TILES"), out int tiles)) return "error: bad COUNT_TILES";
                        p.Tiles = tiles;
                        return "ok";
                    case "/Set_Cards":
                        var cards = (v("COUNT") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (cards.Length != 8 || !cards.All(c => int.TryParse(c, out _))) return "error: bad COUNT";
                        p.Cards = cards.Select(int.Parse).ToArray();
                        return "ok";
                    case "/Set_DailyScore":
                        if (!int.TryParse(v("COUNT_SCORE"), out int score) || !int.TryParse(v("TIME_SPENDED"), out int time)) return "error: bad COUNT_SCORE or TIME_SPENDED";
                        if (score > p.DayScore || score == p.DayScore && time < p.DayTime) { p.DayScore = score; p.DayTime = time; }
                        p.MonthScore += score;
                        p.AllTimeScore += score;
                        return "ok";
                }
                return "error: unknown path";
            }
        }

        // A new day moves the ended day's score and time to the previous day's (none when the player missed a day),
        // then clears the day's score and entry; a new month clears the month's score.
        static void Roll(Player p, DateTime now)
        {
            string day = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), month = now.ToString("yyyy-MM", CultureInfo.InvariantCulture);
            if (p.Day != day)
            {
                bool yesterday = p.Day == now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                p.PrevScore = yesterday ? p.DayScore : 0;
                p.PrevTime = yesterday ? p.DayTime : 0;
                p.Day = day; p.DayScore = p.DayTime = 0; p.AlreadyEntry = false;
            }
            if (p.Month != month) { p.Month = month; p.MonthScore = 0; }
        }

        /// <summary>The id (1 to 10) of the day's level.</summary>
        public int DailyLevelId(DateTime now) => (int)((now.Date - new DateTime(2000, 1, 1)).TotalDays % 10) + 1;

        string DailyLevel(DateTime now)
        {
            var doc = new XmlDocument();
            doc.Load(DailyFile);
            var level = doc.SelectSingleNode("/levels/level[@id='" + DailyLevelId(now) + "']");
            return level == null ? "error: no daily level" : "<levels name=\"levels\">" + level.OuterXml + "</levels>";
        }
    }
}
