// Replacement for the third-party JSONObject script (no registry serves it): only the members the
// game calls, handed on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type
    {
        OBJECT,
        ARRAY
    }

    private readonly JContainer container;

    public JSONObject(Type type)
    {
        container = type == Type.ARRAY ? (JContainer)new JArray() : new JObject();
    }

    public void Add(JSONObject value)
    {
        container.Add(value.container);
    }

    public void AddField(string name, string value)
    {
        container.Add(new JProperty(name, value));
    }

    public void AddField(string name, int value)
    {
        container.Add(new JProperty(name, value));
    }

    public void AddField(string name, JSONObject value)
    {
        container.Add(new JProperty(name, value.container));
    }

    public override string ToString()
    {
        return container.ToString(Formatting.None);
    }
}
