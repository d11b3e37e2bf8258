// Stand-in for SimpleJSON (no registry serves it), written from its callers over System.Text.Json.
// A missing key or index gives a node that compares equal to null and reads as "", 0 or false.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement.Clone());
    }

    public class JSONNode
    {
        readonly JsonElement? element;

        internal JSONNode(JsonElement? element) { this.element = element; }

        bool Missing => element == null;

        public JSONNode this[int index] =>
            new JSONNode(element?.ValueKind == JsonValueKind.Array && index >= 0 && index < element.Value.GetArrayLength() ? element.Value[index] : null);

        public JSONNode this[string key] =>
            new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement child) ? child : null);

        public int Count => element?.ValueKind switch
        {
            JsonValueKind.Array => element.Value.GetArrayLength(),
            JsonValueKind.Object => element.Value.EnumerateObject().Count(),
            _ => 0
        };

        public string Value => element?.ValueKind switch
        {
            null => "",
            JsonValueKind.String => element.Value.GetString(),
            JsonValueKind.Null => "",
            _ => element.Value.GetRawText()
        };

        public int AsInt => (int)AsFloat;
        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
        /// <summary>
        /// Only the exact text true gives true here; SimpleJSON also takes other letter cases and
        /// counts any other non-empty value as true.
        /// </summary>
        public bool AsBool => Value == "true";

        public static implicit operator string(JSONNode node) => node?.Value;
        public override string ToString() => Value;

        /// <summary>
        /// A present JSON null value is not equal to null here, unlike SimpleJSON, where it is.
        /// </summary>
        public static bool operator ==(JSONNode a, object b) => b is null ? a is null || a.Missing : ReferenceEquals(a, b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => element?.GetHashCode() ?? 0;
    }
}
