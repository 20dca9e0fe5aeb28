// Stand-in for the SimpleJSON library, handing on to System.Text.Json. A missing key reads as empty:
// 0, false, Count 0.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        JsonElement element;

        public JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value = default(JsonElement);
                if (element.ValueKind == JsonValueKind.Object)
                    element.TryGetProperty(key, out value);
                return new JSONNode(value);
            }
        }

        public JSONNode this[int index]
        {
            get { return new JSONNode(index < Count ? element[index] : default(JsonElement)); }
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        public int AsInt
        {
            get { return (int)AsFloat; }
        }

        public float AsFloat
        {
            // Only a JSON number gives a value here; SimpleJSON also parses a numeric string such
            // as "5", which this stub reads as 0.
            get { return element.ValueKind == JsonValueKind.Number ? element.GetSingle() : 0; }
        }

        public bool AsBool
        {
            get { return element.ValueKind == JsonValueKind.True; }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
        }
    }
}
