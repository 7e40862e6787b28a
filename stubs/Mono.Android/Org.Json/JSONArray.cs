// Stand-in for the Android platform: org.json's JSONObject, JSONArray and JSONException over
// System.Text.Json nodes. Getters coerce as org.json does (a number or an object read as a string
// gives its JSON text); a missing name or index, or a value of the wrong kind, throws JSONException.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Org.Json
{
    public partial class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    internal static class JsonValues
    {
        internal static JsonNode Node(object value) => value switch
        {
            null => null,
            JSONObject o => o.node,
            JSONArray a => a.node,
            string s => JsonValue.Create(s),
            bool b => JsonValue.Create(b),
            int i => JsonValue.Create(i),
            long l => JsonValue.Create(l),
            double d => JsonValue.Create(d),
            Java.Lang.Object j => JsonValue.Create(j.ToString()),
            _ => JsonValue.Create(value.ToString())
        };
        internal static string Text(JsonNode n) => n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
        internal static JsonNode Parse(string json)
        {
            try { return JsonNode.Parse(json); }
            catch (JsonException e) { throw new JSONException(e.Message); }
            catch (System.ArgumentNullException e) { throw new JSONException(e.Message); }
        }
    }

    public partial class JSONObject
    {
        internal JsonObject node = new JsonObject();
        public JSONObject() { }
        public JSONObject(string json) { node = JsonValues.Parse(json) as JsonObject ?? throw new JSONException("Value is not a JSONObject"); }
        internal JSONObject(JsonObject node) { this.node = node; }

        JsonNode Get(string name) => node.TryGetPropertyValue(name, out var n) && n != null ? n : throw new JSONException("No value for " + name);
        public bool Has(string name) => node.ContainsKey(name);
        public bool IsNull(string name) => !node.TryGetPropertyValue(name, out var n) || n == null;
        public int Length() => node.Count;
        public string GetString(string name) => JsonValues.Text(Get(name));
        public string OptString(string name) => OptString(name, "");
        public string OptString(string name, string fallback) => IsNull(name) ? fallback : GetString(name);
        /// <summary>
        /// A string value is read only with int.TryParse in this stub, so a string such as "1.5"
        /// throws, while org.json parses it as a double and truncates it to 1.
        /// </summary>
        public int GetInt(string name) { try { return (int)Get(name).GetValue<double>(); } catch (System.InvalidOperationException) { return int.TryParse(GetString(name), out var i) ? i : throw new JSONException(name + " is not an int"); } }
        /// <summary>
        /// A string value throws here in both GetLong and GetDouble, unlike org.json, which parses
        /// a numeric string.
        /// </summary>
        public long GetLong(string name) { try { return (long)Get(name).GetValue<double>(); } catch (System.InvalidOperationException) { throw new JSONException(name + " is not a long"); } }
        public double GetDouble(string name) { try { return Get(name).GetValue<double>(); } catch (System.InvalidOperationException) { throw new JSONException(name + " is not a double"); } }
        public bool GetBoolean(string name) { var n = Get(name); try { return n.GetValue<bool>(); } catch (System.InvalidOperationException) { return bool.TryParse(JsonValues.Text(n), out var b) ? b : throw new JSONException(name + " is not a boolean"); } }
        public JSONObject GetJSONObject(string name) => Get(name) is JsonObject o ? new JSONObject(o) : throw new JSONException(name + " is not a JSONObject");
        public JSONArray GetJSONArray(string name) => Get(name) is JsonArray a ? new JSONArray(a) : throw new JSONException(name + " is not a JSONArray");
        /// <summary>
        /// Put with a null value keeps the name with a JSON null in this stub, so Has still gives
        /// true, while org.json removes the mapping. An object or array that is put is deep-copied
        /// here, so later changes to it do not show in this object, unlike org.json, which keeps
        /// the same instance.
        /// </summary>
        public JSONObject Put(string name, object value) { node[name] = JsonValues.Node(value)?.DeepClone(); return this; }
        public JSONObject Put(string name, bool value) => Put(name, (object)value);
        public JSONObject Put(string name, int value) => Put(name, (object)value);
        public JSONObject Put(string name, long value) => Put(name, (object)value);
        public JSONObject Put(string name, double value) => Put(name, (object)value);
        public override string ToString() => node.ToJsonString();
    }

    [Android.Runtime.Register("org/json/JSONArray", DoNotGenerateAcw = true)]
    public partial class JSONArray : Java.Lang.Object
    {
        internal JsonArray node = new JsonArray();
        public JSONArray() { }
        public JSONArray(string json) { node = JsonValues.Parse(json) as JsonArray ?? throw new JSONException("Value is not a JSONArray"); }
        internal JSONArray(JsonArray node) { this.node = node; }

        JsonNode Get(int index) => index >= 0 && index < node.Count && node[index] != null ? node[index] : throw new JSONException("Index " + index + " out of range or null");
        public int Length() => node.Count;
        public bool IsNull(int index) => index < 0 || index >= node.Count || node[index] == null;
        public string GetString(int index) => JsonValues.Text(Get(index));
        public int GetInt(int index) { try { return (int)Get(index).GetValue<double>(); } catch (System.InvalidOperationException) { return int.TryParse(GetString(index), out var i) ? i : throw new JSONException("Value at " + index + " is not an int"); } }
        /// <summary>
        /// A "true" or "false" string throws here, while org.json's JSONArray.getBoolean accepts it
        /// as a boolean, as JSONObject.GetBoolean in this stub does.
        /// </summary>
        public bool GetBoolean(int index) { try { return Get(index).GetValue<bool>(); } catch (System.InvalidOperationException) { throw new JSONException("Value at " + index + " is not a boolean"); } }
        public double GetDouble(int index) { try { return Get(index).GetValue<double>(); } catch (System.InvalidOperationException) { throw new JSONException("Value at " + index + " is not a double"); } }
        public JSONObject GetJSONObject(int index) => Get(index) is JsonObject o ? new JSONObject(o) : throw new JSONException("Value at " + index + " is not a JSONObject");
        public JSONArray GetJSONArray(int index) => Get(index) is JsonArray a ? new JSONArray(a) : throw new JSONException("Value at " + index + " is not a JSONArray");
        public JSONArray Put(object value) { node.Add(JsonValues.Node(value)?.DeepClone()); return this; }
        public JSONArray Put(bool value) => Put((object)value);
        public JSONArray Put(int value) => Put((object)value);
        public JSONArray Put(double value) => Put((object)value);
        public override string ToString() => node.ToJsonString();
    }
}
