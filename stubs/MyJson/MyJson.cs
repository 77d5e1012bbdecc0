// Stand-in for MyJson, the JSON reader DataUpdater uses on manifest.json; it hands on to System.Text.Json.
using System.Text.Json;

public static class MyJson
{
    public interface IJsonNode
    {
        /// <summary>The value under that key of a JSON object.</summary>
        IJsonNode GetDictItem(string key);
        int AsInt();
    }

    public static IJsonNode Parse(string json)
    {
        using (var doc = JsonDocument.Parse(json))
        {
            return new Node(doc.RootElement.Clone());
        }
    }

    sealed class Node : IJsonNode
    {
        readonly JsonElement element;

        public Node(JsonElement element) { this.element = element; }

        public IJsonNode GetDictItem(string key) { return new Node(element.GetProperty(key)); }

        public int AsInt() { return element.GetInt32(); }
    }
}
