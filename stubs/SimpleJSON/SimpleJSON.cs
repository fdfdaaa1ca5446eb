// Small replacement for SimpleJSON: JSON.Parse hands the text to System.Text.Json and wraps the
// result in JSONNode / JSONArray with the members the game reads (indexers, Value, AsArray, Count,
// string conversion).
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var document = JsonDocument.Parse(aJSON)) {
                return JSONNode.From(document.RootElement);
            }
        }
    }

    public class JSONNode
    {
        internal static JSONNode From(JsonElement element)
        {
            switch (element.ValueKind) {
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in element.EnumerateArray())
                        array.Items.Add(From(item));
                    return array;
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var property in element.EnumerateObject())
                        obj.Fields[property.Name] = From(property.Value);
                    return obj;
                case JsonValueKind.String:
                    return new JSONNode { _value = element.GetString() };
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return new JSONNode { _value = "" };
                default:
                    // Numbers and booleans keep their JSON text, as SimpleJSON does.
                    return new JSONNode { _value = element.GetRawText() };
            }
        }

        private string _value = "";

        public virtual string Value { get { return _value; } }

        public virtual int Count { get { return 0; } }

        /// <summary>A missing index or key gives an empty node, as SimpleJSON does.</summary>
        public virtual JSONNode this[int aIndex] { get { return new JSONMissing(); } }

        public virtual JSONNode this[string aKey] { get { return new JSONMissing(); } }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString()
        {
            return Value;
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> Items = new List<JSONNode>();

        public override string Value { get { return ""; } }

        public override int Count { get { return Items.Count; } }

        public override JSONNode this[int aIndex] {
            get { return aIndex >= 0 && aIndex < Items.Count ? Items[aIndex] : new JSONMissing(); }
        }
    }

    public class JSONObject : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> Fields = new Dictionary<string, JSONNode>();

        public override string Value { get { return ""; } }

        public override int Count { get { return Fields.Count; } }

        public override JSONNode this[string aKey] {
            get {
                JSONNode node;
                return Fields.TryGetValue(aKey, out node) ? node : new JSONMissing();
            }
        }
    }

    /// <summary>Stands for a key or index that is not there: empty value, empty array.</summary>
    internal class JSONMissing : JSONNode
    {
        public override JSONArray AsArray { get { return new JSONArray(); } }
    }
}
