// Stand-in for the SimpleJSON library: parsing handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement? element;
        JSONNode(JsonElement? element) { this.element = element; }
        public static JSONNode Parse(string json) => new JSONNode(JsonDocument.Parse(json).RootElement);

        public JSONNode this[string key] =>
            new JSONNode(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement e) ? e : (JsonElement?)null);

        string Value => element switch
        {
            null => "",
            JsonElement e when e.ValueKind == JsonValueKind.String => e.GetString(),
            JsonElement e => e.GetRawText()
        };
        public bool AsBool => bool.TryParse(Value, out bool b) ? b : int.TryParse(Value, out int i) && i != 0;
        public int AsInt => int.TryParse(Value, out int i) ? i : 0;
        public static implicit operator string(JSONNode n) => n?.element == null ? null : n.Value;
        public override string ToString() => Value;
    }
}
