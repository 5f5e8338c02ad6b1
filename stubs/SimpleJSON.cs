// Stand-in for SimpleJSON's JObject (namespace SimpleJSON): the members the scripts call, handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JObject
    {
        readonly JsonElement element;

        JObject(JsonElement element) { this.element = element; }

        public static JObject Parse(string text) { return new JObject(JsonDocument.Parse(text).RootElement); }

        public JObject this[string key] { get { return new JObject(element.GetProperty(key)); } }

        public JObject this[int index] { get { return new JObject(element[index]); } }

        /// <summary>The items of an array, or the values of an object, in document order.</summary>
        public IEnumerable<JObject> Childs
        {
            get
            {
                return element.ValueKind == JsonValueKind.Array
                    ? element.EnumerateArray().Select(e => new JObject(e)).ToList()
                    : element.EnumerateObject().Select(p => new JObject(p.Value)).ToList();
            }
        }

        public string Value { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText(); } }

        public int AsInt { get { return element.ValueKind == JsonValueKind.Number ? element.GetInt32() : int.Parse(element.GetString()); } }
    }
}
