// Stand-in for the Android platform: the host's reader of the parts' resources. Each part ships its
// Resources/layout/*.xml and Resources/values/*.xml as embedded resources (Directory.Build.props).
// A layout is found by the name that the part's own Resource.Layout field gives its id; each element
// becomes the view its tag names (project views through their (Context, IAttributeSet) constructor),
// with the id that the part's Resource.Id field of that name holds, an ImageView with its android:src
// picture (Resources.GetDrawable); the platform's simple_list_item_1 is its one TextView, text1. Values
// (strings, colours, dimensions, integers, string arrays) are registered into ResourceTable under the
// part's own ids.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public static class LayoutLoader
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly HashSet<Assembly> valuesLoaded = new HashSet<Assembly>();

        /// <summary>The parts that ship resources: assembly, its Resource class, its embedded resource names.</summary>
        static List<(Assembly asm, Type resource, string[] files)> parts;
        static int partsSeen = -1;

        static List<(Assembly asm, Type resource, string[] files)> Parts()
        {
            lock (valuesLoaded)
            {
                var loaded = AppDomain.CurrentDomain.GetAssemblies();
                if (parts == null || partsSeen != loaded.Length) { parts = FindParts(loaded).ToList(); partsSeen = loaded.Length; }
                return parts;
            }
        }

        static IEnumerable<(Assembly asm, Type resource, string[] files)> FindParts(Assembly[] loaded)
        {
            foreach (var asm in loaded)
            {
                if (asm.IsDynamic) continue;
                var files = asm.GetManifestResourceNames().Where(n => n.StartsWith("res/")).ToArray();
                if (files.Length == 0) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types.Where(t => t.Name == "Resource" && t.IsClass && t.DeclaringType == null))
                    yield return (asm, t, files);
            }
        }

        static int Field(Type resource, string nested, string name)
        {
            var n = resource.GetNestedType(nested, BindingFlags.Public | BindingFlags.NonPublic);
            var f = n?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return f != null && f.FieldType == typeof(int) ? (int)f.GetValue(null) : 0;
        }

        static string NameIn(Type resource, string nested, int id)
        {
            var n = resource.GetNestedType(nested, BindingFlags.Public | BindingFlags.NonPublic);
            return n?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }

        /// <summary>Registers every part's values; runs once a part.</summary>
        public static void LoadValues()
        {
            foreach (var (asm, resource, files) in Parts())
            {
                lock (valuesLoaded) if (!valuesLoaded.Add(asm)) continue;
                foreach (var file in files.Where(f => f.StartsWith("res/values/")))
                {
                    XDocument doc;
                    using (var s = asm.GetManifestResourceStream(file)) doc = XDocument.Load(s);
                    foreach (var e in doc.Root.Elements())
                    {
                        string name = (string)e.Attribute("name");
                        if (name == null) continue;
                        switch (e.Name.LocalName)
                        {
                            case "string": Set(resource, "String", name, Unescape(e.Value)); break;
                            case "color": Set(resource, "Color", name, (int)Android.Graphics.Color.ParseColor(e.Value.Trim())); break;
                            case "dimen": Set(resource, "Dimension", name, Dimension(e.Value)); break;
                            case "integer": Set(resource, "Integer", name, int.Parse(e.Value.Trim(), CultureInfo.InvariantCulture)); break;
                            case "bool": Set(resource, "Boolean", name, e.Value.Trim() == "true" ? 1 : 0); break;
                            case "string-array": Set(resource, "Array", name, e.Elements("item").Select(i => Unescape(i.Value)).ToArray()); break;
                        }
                    }
                }
            }
        }

        static void Set(Type resource, string nested, string name, object value)
        {
            int id = Field(resource, nested, name);
            if (id != 0) ResourceTable.Set(id, value);
        }

        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

        static float Dimension(string text)
        {
            text = text.Trim();
            int i = text.Length;
            while (i > 0 && char.IsLetter(text[i - 1])) i--;
            // The unit is cut off and ignored, so "16dp" and "16sp" both give 16, where Android
            // scales them by the display's density.
            return float.Parse(text.Substring(0, i), CultureInfo.InvariantCulture);
        }

        /// <summary>Inflates the layout with this id, or null where no part ships it.</summary>
        public static View Load(Context context, int id, ViewGroup root)
        {
            // Android's simple_list_item_1 TextView also carries a text appearance, padding and
            // minimum height; this one has only its id, text1.
            if (id == Android.Resource.Layout.SimpleListItem1) return new Android.Widget.TextView(context) { Id = Android.Resource.Id.Text1 };
            LoadValues();
            // Until the app merges the parts' ids, two parts may give one id to layouts of other
            // names: the part of the code that inflates it comes first.
            var own = context?.GetType().Assembly;
            foreach (var (asm, resource, files) in Parts().OrderBy(p => p.asm == own ? 0 : 1))
            {
                var name = NameIn(resource, "Layout", id);
                if (name == null) continue;
                var file = files.FirstOrDefault(f => f.Equals("res/layout/" + name + ".xml", StringComparison.OrdinalIgnoreCase));
                if (file == null) continue;
                XDocument doc;
                using (var s = asm.GetManifestResourceStream(file)) doc = XDocument.Load(s);
                return Build(context, doc.Root, resource, root);
            }
            return null;
        }

        static View Build(Context context, XElement e, Type resource, ViewGroup parent)
        {
            string tag = e.Name.LocalName;
            if (tag == "include")
            {
                var layout = ((string)e.Attribute("layout") ?? "").Replace("@layout/", "");
                var included = Load(context, Field(resource, "Layout", layout), parent);
                if (included != null) Apply(included, e, resource);
                return included;
            }
            // A merge element becomes an empty ViewGroup holding the children, where Android adds
            // them straight to the given root and throws without one.
            var view = tag == "merge" ? new ViewGroup(context) : Create(context, tag, e);
            if (view == null) return null;
            Apply(view, e, resource);
            if (parent != null) view.LayoutParameters = Params(parent, e);
            if (view is ViewGroup group)
                foreach (var child in e.Elements())
                {
                    var c = Build(context, child, resource, group);
                    if (c != null) group.AddView(c);
                }
            view.FinishInflate();
            return view;
        }

        // As Android's inflater does, a view gets the params its parent makes from its layout_width
        // and layout_height; the layout's root gets them only when a root is given.
        static ViewGroup.LayoutParams Params(ViewGroup parent, XElement e)
        {
            int Size(string n)
            {
                var v = (string)e.Attribute(AndroidNs + n);
                // A missing layout_width or layout_height gives MatchParent here, where Android's
                // inflater throws; an @dimen reference gives WrapContent instead of the
                // dimension's value.
                if (v == null || v == "match_parent" || v == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
                return v == "wrap_content" || v.StartsWith("@") ? ViewGroup.LayoutParams.WrapContent : (int)Dimension(v);
            }
            int w = Size("layout_width"), h = Size("layout_height");
            if (parent is Android.Widget.LinearLayout) return new Android.Widget.LinearLayout.LayoutParams(w, h);
            if (parent is Android.Widget.RelativeLayout) return new Android.Widget.RelativeLayout.LayoutParams(w, h);
            if (parent is Android.Widget.AbsListView) return new Android.Widget.AbsListView.LayoutParams(w, h);
            // Other parents get plain margin params and no margin is read, where Android asks the
            // parent to make params from all the element's attributes.
            return new ViewGroup.MarginLayoutParams(w, h);
        }

        static void Apply(View view, XElement e, Type resource)
        {
            string Attr(string n) => (string)e.Attribute(AndroidNs + n);
            var id = Attr("id");
            if (id != null)
            {
                var name = id.Substring(id.IndexOf('/') + 1);
                int value = Field(resource, "Id", name);
                if (value == 0) value = ResourceTable.IdOf("id", name);
                if (value != 0) view.Id = value;
            }
            switch (Attr("visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
            }
            if (Attr("enabled") == "false") view.Enabled = false;
            if (view is Android.Widget.TextView tv)
            {
                var text = Attr("text");
                if (text != null)
                    tv.Text = text.StartsWith("@string/") ? ResourceTable.String(Field(resource, "String", text.Substring(8))) ?? "" : text;
                var hint = Attr("hint");
                // A hint that names a resource, such as @string/x, is left unset, where Android
                // resolves it to the string.
                if (hint != null && !hint.StartsWith("@")) tv.Hint = hint;
            }
            if (view is Android.Widget.CompoundButton cb && Attr("checked") == "true") cb.Checked = true;
            var src = Attr("src");
            if (view is Android.Widget.ImageView iv && src != null && src.StartsWith("@drawable/"))
                iv.SetImageDrawable(iv.Resources.GetDrawable(Field(resource, "Drawable", src.Substring(10))));
        }

        static readonly string[] Prefixes = { "Android.Widget.", "Android.Views.", "Android.Webkit.", "Android.Support.V4.View.", "Android.Support.V4.Widget." };

        static View Create(Context context, string tag, XElement e)
        {
            Type type = null;
            var all = AppDomain.CurrentDomain.GetAssemblies();
            if (tag.Contains('.'))
            {
                foreach (var asm in all)
                {
                    type = asm.GetType(tag, false, true);
                    if (type != null) break;
                }
                // A Java-style name (com.maker.Lib.View): the .NET type of the same simple name.
                if (type == null)
                {
                    var simple = tag.Substring(tag.LastIndexOf('.') + 1);
                    type = all.SelectMany(SafeTypes).FirstOrDefault(t => t.Name == simple && typeof(View).IsAssignableFrom(t));
                }
            }
            else
                foreach (var p in Prefixes)
                {
                    foreach (var asm in all) { type = asm.GetType(p + tag, false); if (type != null) break; }
                    if (type != null) break;
                }
            if (type == null || !typeof(View).IsAssignableFrom(type) || type.IsAbstract)
                return new ViewGroup(context);
            var attrs = new XmlAttributeSet(e);
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            if (ctor != null) return (View)ctor.Invoke(new object[] { context, attrs });
            ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
            return ctor != null ? (View)ctor.Invoke(new object[] { context }) : new ViewGroup(context);
        }

        static IEnumerable<Type> SafeTypes(Assembly asm)
        {
            try { return asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null); }
        }

        /// <summary>The attributes of one layout element.</summary>
        sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XAttribute[] attrs;
            public XmlAttributeSet(XElement e) { attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }
            public int AttributeCount => attrs.Length;
            public string GetAttributeName(int index) => attrs[index].Name.LocalName;
            public string GetAttributeValue(int index) => attrs[index].Value;
            public string GetAttributeValue(string namespaceUri, string name) => (string)attrs.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri));
        }
    }
}
