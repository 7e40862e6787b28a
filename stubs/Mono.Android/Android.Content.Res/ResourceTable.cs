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
        /// <summary>
        /// A missing id, or a value of another type, gives null or 0 here, unlike Android's
        /// Resources, which throws Resources.NotFoundException.
        /// </summary>
        static T Value<T>(int id) { Android.Views.LayoutLoader.LoadValues(); lock (values) return values.TryGetValue(id, out var v) && v is T t ? t : default; }

        public static string String(int id) => Value<string>(id);
        public static string[] StringArray(int id) => Value<string[]>(id);
        public static int Color(int id) => Value<int>(id);
        public static float Dimension(int id) => Value<float>(id);
        public static int Integer(int id) => Value<int>(id);

        /// <summary>Every (type, name) of the loaded parts' Resource classes, by id.</summary>
        public static IReadOnlyDictionary<int, (string type, string name)> Names
        {
            get { lock (all) return FindNames(); }
        }

        static IReadOnlyDictionary<int, (string type, string name)> FindNames()
        {
            {
                var loaded = AppDomain.CurrentDomain.GetAssemblies();
                if (names != null && namesSeen == loaded.Length) return names;
                namesSeen = loaded.Length;
                all.Clear();
                var map = new Dictionary<int, (string, string)>();
                foreach (var asm in loaded)
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types.Where(t => t.Name == "Resource" && t.IsClass))
                        foreach (var nested in t.GetNestedTypes())
                            foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            {
                                int id = (int)f.GetValue(null);
                                map[id] = (nested.Name.ToLowerInvariant(), f.Name);
                                if (!all.TryGetValue(id, out var list)) all[id] = list = new List<(string, string)>();
                                list.Add((nested.Name.ToLowerInvariant(), f.Name));
                            }
                }
                return names = map;
            }
        }

        static int namesSeen;
        public static void Reset() { lock (all) { names = null; all.Clear(); } }
        // Parts built apart from the app give the same number to different resources: every name an id has.
        static readonly Dictionary<int, List<(string type, string name)>> all = new Dictionary<int, List<(string type, string name)>>();
        public static IEnumerable<(string type, string name)> NamesOf(int id) { lock (all) { FindNames(); return all.TryGetValue(id, out var l) ? l.ToArray() : new (string, string)[0]; } }
        public static string NameOf(int id) => Names.TryGetValue(id, out var n) ? n.name : null;
        public static int IdOf(string type, string name) => Names.FirstOrDefault(kv => kv.Value.name == name && (type == null || kv.Value.type == type.ToLowerInvariant())).Key;

        // A styleable's attribute names by the index fields beside it (PanelInput_editwidth = 5 names place 5 of
        // PanelInput), as aapt writes them: attribute ids of parts built apart may collide, these names don't.
        static readonly Dictionary<int[], string[]> styleables = new Dictionary<int[], string[]>();
        public static string[] AttributeNames(int[] attrs)
        {
            lock (styleables)
            {
                if (styleables.TryGetValue(attrs, out var known)) return known;
                string[] names = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types.Where(t => t.Name == "Styleable" && t.DeclaringType?.Name == "Resource"))
                    {
                        var fields = t.GetFields(BindingFlags.Public | BindingFlags.Static);
                        var array = fields.FirstOrDefault(f => f.FieldType == typeof(int[]) && ReferenceEquals(ValueOf(f), attrs));
                        if (array == null) continue;
                        names = new string[attrs.Length];
                        foreach (var f in fields.Where(f => f.FieldType == typeof(int) && f.Name.StartsWith(array.Name + "_")))
                            if ((int)f.GetValue(null) is int i && i >= 0 && i < names.Length) names[i] = f.Name.Substring(array.Name.Length + 1);
                    }
                }
                return styleables[attrs] = names;
            }
        }

        static object ValueOf(FieldInfo f) { try { return f.GetValue(null); } catch (Exception) { return null; } }
    }
}
