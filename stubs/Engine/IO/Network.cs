// Stand-in for the Unity engine: WWW, WWWForm, Ping and internet reachability. Real HTTP, but only to the hosts that
// the setting STANDIN_HOSTS maps ("host[:port]=host[:port],..."); any other address is never contacted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        public static NetworkReachability internetReachability
        {
            get { return StandInHosts.Lookup("8.8.8.8") != null ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    static class StandInHosts
    {
        /// <summary>The mapped "host[:port]" for an address, or null when STANDIN_HOSTS doesn't map it.</summary>
        internal static string Lookup(string address)
        {
            foreach (string pair in (Environment.GetEnvironmentVariable("STANDIN_HOSTS") ?? "").Split(','))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), address, StringComparison.OrdinalIgnoreCase)) return kv[1].Trim();
            }
            return null;
        }

        /// <summary>The URL with its host[:port] put through the map, or null when it isn't mapped.</summary>
        internal static Uri Rewrite(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return null;
            string to = Lookup(u.Host + ":" + u.Port) ?? Lookup(u.Host);
            if (to == null) return null;
            var b = new UriBuilder(u);
            int colon = to.LastIndexOf(':');
            if (colon > 0) { b.Host = to.Substring(0, colon); b.Port = int.Parse(to.Substring(colon + 1)); }
            else b.Host = to;
            return b.Uri;
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        internal string Body { get { return string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))); } }
    }

    /// <summary>A request made at once, in the constructor, so it never races the frames; as in Unity, it is done from the next frame.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; } = "";
        public string error { get; private set; }
        readonly int frame = Time.frameCount;
        public bool isDone { get { return Time.frameCount > frame; } }

        public WWW(string url, WWWForm form)
        {
            Uri target = StandInHosts.Rewrite(url);
            if (target == null) { error = "Cannot resolve destination host"; return; }
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (form != null) request.Content = new StringContent(form.Body, Encoding.UTF8, "application/x-www-form-urlencoded");
                using (HttpResponseMessage response = client.Send(request))
                using (var reader = new StreamReader(response.Content.ReadAsStream()))
                {
                    text = reader.ReadToEnd();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is IOException)
            {
                error = e.Message;
            }
        }

        public void Dispose() { }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }

    /// <summary>Done at once for an address STANDIN_HOSTS maps; an unmapped one never answers (isDone stays false).</summary>
    public sealed class Ping
    {
        public bool isDone { get; private set; }
        public Ping(string address) { isDone = StandInHosts.Lookup(address) != null; }
        public void DestroyPing() { }
    }
}
