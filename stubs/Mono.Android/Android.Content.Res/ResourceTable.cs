// Stand-in for the Android platform: the host's resource table. Names and ids come from the
// parts' generated Resource classes (found by reflection); values (strings, colours, dimensions,
// arrays, integers) are registered by the host from the parts' Resources/values files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Content.Res
{
    public static class ResourceTable
    {
        static readonly Dictionary<int, object> values = new Dictionary<int, object>();
        static Dictionary<int, (string type, string name)> names;

        public static void Set(int id, object value) { lock (values) values[id] = value; }
        static T Value<T>(int id) { lock (values) return values.TryGetValue(id, out var v) && v is T t ? t : default; }

        public static string String(int id) => Value<string>(id);
        public static string[] StringArray(int id) => Value<string[]>(id);
        public static int Color(int id) => Value<int>(id);
        public static float Dimension(int id) => Value<float>(id);
        public static int Integer(int id) => Value<int>(id);

        /// <summary>Every (type, name) of the loaded parts' Resource classes, by id.</summary>
        public static IReadOnlyDictionary<int, (string type, string name)> Names
        {
            get
            {
                if (names != null) return names;
                var map = new Dictionary<int, (string, string)>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types.Where(t => t.Name == "Resource" && t.IsClass))
                        foreach (var nested in t.GetNestedTypes())
                            foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                                map[(int)f.GetValue(null)] = (nested.Name.ToLowerInvariant(), f.Name);
                }
                return names = map;
            }
        }

        public static void Reset() => names = null;
        public static string NameOf(int id) => Names.TryGetValue(id, out var n) ? n.name : null;
        public static int IdOf(string type, string name) => Names.FirstOrDefault(kv => kv.Value.name == name && (type == null || kv.Value.type == type.ToLowerInvariant())).Key;
    }
}
