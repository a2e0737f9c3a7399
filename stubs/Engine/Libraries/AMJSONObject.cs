// Stand-in for the AMUtils library's AMJSONObject: JSON reading, handed on to System.Text.Json.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace AMUtils
{
    public class AMJSONObject
    {
        readonly JsonElement e;

        /// <summary>Text that isn't JSON gives an empty object (no fields), as the library does.</summary>
        public AMJSONObject(string text, bool strict = false)
        {
            try { e = JsonDocument.Parse(text).RootElement; }
            catch (JsonException) { }
        }
        AMJSONObject(JsonElement e) { this.e = e; }

        public bool HasField(string name) { return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out _); }
        public AMJSONObject GetField(string name) { return HasField(name) ? new AMJSONObject(e.GetProperty(name)) : null; }

        public string str
        {
            get
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.String: return e.GetString();
                    case JsonValueKind.Undefined: return null;
                    default: return e.GetRawText();
                }
            }
        }
        public bool b { get { return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.String && e.GetString() == "true"; } }
        public float n
        {
            get
            {
                float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out float v);
                return v;
            }
        }

        public int Count
        {
            get
            {
                if (e.ValueKind == JsonValueKind.Array) return e.GetArrayLength();
                return e.ValueKind == JsonValueKind.Object ? e.EnumerateObject().Count() : 0;
            }
        }

        public AMJSONObject this[int index]
        {
            get { return new AMJSONObject(e.ValueKind == JsonValueKind.Array ? e[index] : e.EnumerateObject().ElementAt(index).Value); }
        }
    }
}
