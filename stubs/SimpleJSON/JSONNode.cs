// Stand-in for SimpleJSON's JSONNode: parsing hands on to System.Text.Json; only what a caller needs
// to read the result. Invalid JSON throws.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public static JSONNode Parse(string aJSON)
        {
            using (var doc = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }

        /// <summary>
        /// A missing key gives plain null here, where SimpleJSON gives a placeholder node that only
        /// compares equal to null.
        /// </summary>
        public JSONNode this[string aKey] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out var e) ? new JSONNode(e) : null;

        public JSONNode this[int aIndex] => element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength() ? new JSONNode(element[aIndex]) : null;

        public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();

        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;
    }
}
