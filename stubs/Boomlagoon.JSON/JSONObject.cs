// Stand-in for Boomlagoon JSON: reads string values from a parsed object.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        JsonElement root;

        public static JSONObject Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                return new JSONObject { root = doc.RootElement.Clone() };
            }
        }

        // A missing key gives null; a non-string value gives its JSON text.
        public string GetString(string key)
        {
            if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(key, out JsonElement v))
            {
                return null;
            }
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        }
    }
}
