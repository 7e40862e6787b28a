// Stand-in for Android's host: what the system does to start the app and to let a person use it.
// It loads the app assembly, gives the libraries' Resource fields the app's ids (as the Android
// build's Resource.UpdateIdValues does), starts the activity marked MainLauncher (or one named, as
// `am start` does, behind the state that the splash and the main screen's start set) through the
// Android stand-in's ActivityHost, prints each screen it shows (the activity's visible texts, dialogs
// with their buttons, popups with their rows, toasts, each pager's page) and plays simple input on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Launcher
{
    public sealed class AppHost
    {
        /// <summary>025_XPAD's AssemblyName.</summary>
        public const string AppAssemblyName = "XPAD";

        readonly TextWriter output;
        readonly object printing = new object();
        string lastScreen;
        bool installed;

        public Assembly App { get; private set; }

        public AppHost(TextWriter output)
        {
            this.output = output;
            var resolve = ActivityHost.Resolve;
            ActivityHost.Resolve = intent =>
            {
                var type = resolve(intent);
                if (type == null) Print("(no activity here answers intent " + (intent.Action ?? intent.Component?.ClassName) + ")");
                else PrintIfChanged(); // the screen as it was before the next one covers it
                return type;
            };
            ActivityHost.Shown += a => PrintIfChanged();
            Toast.Shown += text => Print("== toast: " + text);
        }

        /// <summary>The app assembly: the path given (file or folder), else beside the launcher, else the newest build of 025_XPAD in the repo.</summary>
        public static string FindApp(string given)
        {
            string file = AppAssemblyName + ".dll";
            if (!string.IsNullOrEmpty(given))
                return Directory.Exists(given) ? Path.Combine(given, file) : given;
            var beside = Path.Combine(AppContext.BaseDirectory, file);
            if (File.Exists(beside)) return beside;
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Surveying.sln"))) dir = dir.Parent;
            if (dir == null) return beside;
            var builds = new List<string>();
            foreach (var root in new[] { Path.Combine(dir.FullName, "025_XPAD", "bin"), Path.Combine(dir.FullName, ".artifacts") })
                if (Directory.Exists(root)) builds.AddRange(Directory.EnumerateFiles(root, file, SearchOption.AllDirectories).Where(p => p.Contains("025_XPAD") && !p.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)));
            return builds.OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault() ?? Path.Combine(dir.FullName, "025_XPAD", "bin", "Debug", "net10.0", file);
        }

        /// <summary>Loads the app and the libraries it references (from its folder, its deps.json or the NuGet cache).</summary>
        public Assembly Load(string path)
        {
            path = Path.GetFullPath(path);
            var folder = Path.GetDirectoryName(path);
            var resolver = new AssemblyDependencyResolver(path);
            var nuget = Environment.GetEnvironmentVariable("NUGET_PACKAGES") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages");
            AssemblyLoadContext.Default.Resolving += (context, name) =>
            {
                var p = resolver.ResolveAssemblyToPath(name);
                if (p == null && File.Exists(Path.Combine(folder, name.Name + ".dll"))) p = Path.Combine(folder, name.Name + ".dll");
                if (p == null && Directory.Exists(Path.Combine(nuget, name.Name.ToLowerInvariant())))
                    p = Directory.EnumerateFiles(Path.Combine(nuget, name.Name.ToLowerInvariant()), name.Name + ".dll", SearchOption.AllDirectories)
                        .Where(f => f.Contains(Path.DirectorySeparatorChar + "lib" + Path.DirectorySeparatorChar)).OrderByDescending(f => f).FirstOrDefault();
                return p == null ? null : context.LoadFromAssemblyPath(p);
            };
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += (asm, name) =>
            {
                var p = resolver.ResolveUnmanagedDllToPath(name);
                return p == null ? IntPtr.Zero : NativeLibrary.Load(p);
            };
            App = AssemblyLoadContext.Default.LoadFromAssemblyPath(path);
            var seen = new HashSet<string>();
            LoadReferences(App, seen);
            UpdateIdValues();
            return App;
        }

        static void LoadReferences(Assembly asm, HashSet<string> seen)
        {
            foreach (var name in asm.GetReferencedAssemblies())
            {
                if (!seen.Add(name.Name)) continue;
                try { LoadReferences(Assembly.Load(name), seen); } catch (Exception) { }
            }
        }

        static IEnumerable<Type> Types(Assembly asm)
        {
            try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Each library's Resource field takes the value of the app's field of the same kind and name.</summary>
        void UpdateIdValues()
        {
            var appResource = Types(App).FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
            if (appResource == null) return;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a != App && !a.IsDynamic))
                foreach (var resource in Types(asm).Where(t => t.Name == "Resource" && t.DeclaringType == null))
                    foreach (var nested in resource.GetNestedTypes())
                    {
                        var appNested = appResource.GetNestedType(nested.Name);
                        if (appNested == null) continue;
                        foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int) && !f.IsLiteral && !f.IsInitOnly))
                        {
                            var source = appNested.GetField(f.Name, BindingFlags.Public | BindingFlags.Static);
                            if (source != null && source.FieldType == typeof(int)) f.SetValue(null, source.GetValue(null));
                        }
                    }
            ResourceTable.Reset();
        }

        public IEnumerable<Type> Activities => Types(App).Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);

        public Type MainLauncher => Activities.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>The activity of this class name (simple or full), or of this Android name.</summary>
        public Type ActivityNamed(string name) => Activities.FirstOrDefault(t => t.Name == name || t.FullName == name || t.GetCustomAttribute<ActivityAttribute>()?.Name == name);

        public Activity Start(Type activity)
        {
            if (!installed) AssetManager.Install(App); // the app's assets, as the device installs them with the app
            installed = true;
            var a = ActivityHost.Start(Application.Context, new Intent(Application.Context, activity), -1);
            Android.OS.Looper.RunPending();
            PrintIfChanged();
            return a;
        }

        /// <summary>
        /// For a screen started by name: what the splash and MainActivity's start set and the screens read (MainActivity's
        /// own start stops on a hidden value), taken from their code. The language files as the splash loads them; the main
        /// screen (MainActivity.AppActivity) with its smart pole manager, settings, log, job document and live-link manager
        /// as its OnCreate makes them, the document's survey (empty and unnamed: no job file is open); the app's assets, and
        /// the Data folder as `new InstrumentsProfiles()` makes it on the main start.
        /// </summary>
        public void SetMainState()
        {
            var main = TypeNamed("XPAD.MainActivity");
            Call(TypeNamed("MIRITIA.LanguageManager"), "InitializeLanguageManager", App, "Resources.Strings", Call(TypeNamed("XPAD.Settings.ApplicationSettings"), "GetLanguage", Application.Context));
            var activity = Activator.CreateInstance(main);
            Set(main, "AppActivity", activity);
            Set(activity, "smartPoleManager", New("XPAD.SmartPole.TSmartPoleManager"));
            var settings = New("XPAD.Settings.ApplicationSettings", activity);
            Set(activity, "AppSettings", settings);
            Call(TypeNamed("MIRITIA.LogManager"), "Initialization", activity, Get(main, "AppDataFolder"), Get(main, "APP_VERSION"));
            var document = New("Surveying.CommandLineInvoker");
            Set(activity, "Document", document);
            Set(document, "Survey", New("XPAD.Survey.SurveyDocument", document, ""));
            var live = New("MIRITIA.Collaborative.PubNubManager");
            Set(live, "Settings", Get(settings, "XLiveSettings"));
            Set(activity, "XLiveManager", live);
            AssetManager.Install(App);
            installed = true;
            New("XPAD.Instruments.InstrumentsProfiles");
        }

        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static Type TypeNamed(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
        static object New(string type, params object[] args) => Activator.CreateInstance(TypeNamed(type), args);
        static object Call(Type type, string method, params object[] args) => type.GetMethod(method, Members).Invoke(null, args);
        /// <summary>A field or property of an object (of a type: static).</summary>
        static object Get(object o, string name)
        {
            var t = o as Type ?? o.GetType();
            var f = t.GetField(name, Members);
            return f != null ? f.GetValue(o is Type ? null : o) : t.GetProperty(name, Members).GetValue(o is Type ? null : o);
        }
        static void Set(object o, string name, object value)
        {
            var t = o as Type ?? o.GetType();
            var f = t.GetField(name, Members);
            if (f != null) f.SetValue(o is Type ? null : o, value); else t.GetProperty(name, Members).SetValue(o is Type ? null : o, value);
        }

        /// <summary>Runs one input line; false when the line asks to quit.</summary>
        public bool Do(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            var dialog = TopDialog;
            string arg = parts.Length > 1 ? parts[1] : null;
            switch (parts[0])
            {
                case "quit": return false;
                case "tap":
                    var v = Find(arg);
                    if (v == null) Print("(no view " + arg + " on this screen)");
                    else if (!v.PerformClick() && !ParentClick(v)) Print("(" + arg + " takes no tap)");
                    break;
                case "type":
                    var t = Find(arg);
                    var edit = t as TextView ?? All(t).OfType<EditText>().FirstOrDefault();
                    if (edit == null) Print("(no text view " + arg + " on this screen)");
                    else { edit.RequestFocus(); edit.Text = parts.Length > 2 ? parts[2] : ""; } // typing goes into the focused field
                    break;
                case "press":
                    if (dialog is AlertDialog alert && Enum.TryParse<DialogButtonType>(arg, true, out var which) && alert.Buttons.ContainsKey(which)) alert.Press(which);
                    else Print("(no " + arg + " button showing)");
                    break;
                case "pick":
                    var popup = TopPopup;
                    if (popup != null && int.TryParse(arg, out int r) && r >= 0 && r < Rows(popup).Count) Rows(popup)[r].PerformClick();
                    else if (popup == null && dialog is AlertDialog list && list.Items != null && int.TryParse(arg, out int n) && n >= 0 && n < list.Items.Count) list.PickItem(n);
                    else Print("(no item " + arg + " showing)");
                    break;
                case "page":
                    var pager = Pager();
                    if (pager == null) Print("(no pager on this screen)");
                    else if (!int.TryParse(arg, out int page) || page < 0 || page >= PageCount(pager)) Print("(no page " + arg + ": the pager has " + PageCount(pager) + " pages, from 0)");
                    else PagerType(pager).GetProperty("CurrentItem").SetValue(pager, page); // as a swipe or a tab tap turns it
                    break;
                case "back":
                    if (TopPopup is PopupWindow top && top.Focusable) top.Dismiss(); // a focusable popup takes the back key
                    else if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); }
                    else ActivityHost.Current?.OnBackPressed();
                    break;
                default:
                    Print("(commands: tap <idName>|#n, type <idName> <text>, press positive|negative|neutral, pick <n>, page <n>, back, quit)");
                    break;
            }
            Android.OS.Looper.RunPending();
            PrintIfChanged();
            return true;
        }

        static Dialog TopDialog { get { lock (Dialog.Showing) return Dialog.Showing.LastOrDefault(d => d.Context == ActivityHost.Current || !(d.Context is Activity)); } }

        static PopupWindow TopPopup => Popups(ActivityHost.Current).LastOrDefault();

        /// <summary>A tap on a view that has no click handler of its own goes to its nearest clickable parent, in a list row to the list's item click, as on a device.</summary>
        static bool ParentClick(View v)
        {
            for (var row = v; row?.Parent != null; row = row.Parent)
                if (row.Parent is AdapterView list) { int p = list.IndexOfChild(row); return list.PerformItemClick(row, p, list.GetItemIdAtPosition(p)); }
                else if (row.Parent.PerformClick()) return true;
            return false;
        }

        /// <summary>The view of this id name (or, where no id has the name, of this text or image name; #n: the nth unnamed button): in the top popup first, then the top dialog, then the activity.</summary>
        static View Find(string name)
        {
            if (name == null) return null;
            if (name.StartsWith("#") && int.TryParse(name.Substring(1), out int n)) return Unnamed().ElementAtOrDefault(n - 1);
            int id = ResourceTable.IdOf("id", name);
            foreach (var root in new[] { TopPopup?.ContentView, TopDialog?.ContentView, ActivityHost.Current?.ContentView })
            {
                var v = id != 0 ? root?.FindViewById(id) : null;
                v ??= All(root).FirstOrDefault(x => x.IsShown && (x is TextView tv && tv.Text == name || ImageName(x) == name));
                if (v != null) return v;
            }
            return null;
        }

        static IEnumerable<View> All(View v)
        {
            if (v == null) yield break;
            yield return v;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if (!OffScreen(g, g.GetChildAt(i)))
                        foreach (var c in All(g.GetChildAt(i))) yield return c;
        }

        /// <summary>The support library's ViewPager type that this view is or derives from, else null (the support library's stand-in is loaded with the app).</summary>
        static Type PagerType(View v)
        {
            var t = v?.GetType();
            while (t != null && t.FullName != "Android.Support.V4.View.ViewPager") t = t.BaseType;
            return t;
        }

        static object Adapter(View pager) => PagerType(pager)?.GetProperty("Adapter").GetValue(pager);
        static int PageCount(View pager) => (int)PagerType(pager).GetProperty("Adapter").PropertyType.GetProperty("Count").GetValue(Adapter(pager));
        static int CurrentPage(View pager) => (int)PagerType(pager).GetProperty("CurrentItem").GetValue(pager);

        /// <summary>The screen's outermost shown pager that has pages: in the top dialog first, then the activity.</summary>
        static View Pager() => new[] { TopDialog?.ContentView, ActivityHost.Current?.ContentView }.SelectMany(All).FirstOrDefault(v => v.IsShown && Adapter(v) != null);

        /// <summary>A pager's page other than its current one, which a device keeps beside the screen.</summary>
        static bool OffScreen(ViewGroup g, View child)
        {
            var adapter = Adapter(g);
            if (adapter == null) return false;
            var t = PagerType(g);
            var pages = (System.Collections.IDictionary)t.GetField("pages", Members).GetValue(g);
            var page = pages[CurrentPage(g)];
            return page != null && !(bool)adapter.GetType().GetMethod("IsViewFromObject", new[] { typeof(View), typeof(Java.Lang.Object) }).Invoke(adapter, new[] { child, page });
        }

        /// <summary>The top activity and the dialogs showing over it, as text.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var a = ActivityHost.Current;
            if (a == null) return "";
            var title = a.Title ?? a.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
            sb.Append("== ").Append(a.GetType().Name);
            if (!string.IsNullOrEmpty(title)) sb.Append(" \"").Append(title).Append('"');
            sb.AppendLine();
            var unnamed = Unnamed();
            Walk(a.ContentView, sb, unnamed);
            foreach (var d in Dialogs(a))
            {
                sb.Append("== dialog");
                if (!string.IsNullOrEmpty(d.Title)) sb.Append(": ").Append(d.Title);
                sb.AppendLine();
                if (d is AlertDialog alert)
                {
                    if (!string.IsNullOrEmpty(alert.Message)) sb.AppendLine("  " + alert.Message.Replace("\n", "\n  "));
                    if (alert.Items != null)
                        for (int i = 0; i < alert.Items.Count; i++) sb.AppendLine("  " + i + ": " + alert.Items[i]);
                    foreach (var b in alert.Buttons) sb.AppendLine("  [" + b.Key.ToString().ToLowerInvariant() + "] " + b.Value.text);
                }
                Walk(d.ContentView, sb, unnamed);
            }
            foreach (var p in Popups(a))
            {
                sb.AppendLine("== popup");
                var rows = Rows(p);
                for (int i = 0; i < rows.Count; i++) sb.AppendLine(("  " + i + ": " + string.Join(" / ", All(rows[i]).OfType<TextView>().Where(t => t.IsShown && !string.IsNullOrEmpty(t.Text)).Select(t => t.Text))).TrimEnd());
            }
            return sb.ToString();
        }

        static Dialog[] Dialogs(Activity a) { lock (Dialog.Showing) return Dialog.Showing.Where(d => d.Context == a || !(d.Context is Activity)).ToArray(); }

        /// <summary>The popups showing over this screen (their content built with its context), last on top.</summary>
        static PopupWindow[] Popups(Activity a) { lock (PopupWindow.Showing) return PopupWindow.Showing.Where(p => p.ContentView?.Context == a || !(p.ContentView?.Context is Activity)).ToArray(); }

        /// <summary>A popup's shown clickable views (a menu's rows), as `pick` numbers them.</summary>
        static List<View> Rows(PopupWindow p) => All(p.ContentView).Where(v => v.IsShown && v.Clickable).ToList();

        /// <summary>The shown buttons with no id name, text or image name, in the screen's order (the activity, then its dialogs): printed `Button #n`, tapped as `#n`.</summary>
        static List<View> Unnamed() => new[] { ActivityHost.Current?.ContentView }.Concat(Dialogs(ActivityHost.Current).Select(d => d.ContentView))
            .SelectMany(All).Where(v => v.IsShown && (v is Button || v is ImageButton) && Name(v) == null && string.IsNullOrEmpty((v as TextView)?.Text)).ToList();

        static string Name(View v) => (v.Id > 0 ? ResourceTable.NamesOf(v.Id).Where(n => n.type == "id").Select(n => n.name).FirstOrDefault() : null) ?? ImageName(v);

        static void Walk(View v, StringBuilder sb, List<View> unnamed)
        {
            if (v == null || v.Visibility != ViewStates.Visible) return;
            if (v is ViewGroup g)
            {
                if (Adapter(g) != null) sb.AppendLine("  pager: page " + CurrentPage(g) + " of " + PageCount(g));
                for (int i = 0; i < g.ChildCount; i++) if (!OffScreen(g, g.GetChildAt(i))) Walk(g.GetChildAt(i), sb, unnamed);
                return;
            }
            var name = Name(v) ?? (unnamed.Contains(v) ? "#" + (unnamed.IndexOf(v) + 1) : null);
            var text = (v as TextView)?.Text;
            if (string.IsNullOrEmpty(text) && (name == null || !(v is Button || v is ImageButton || v is EditText))) return;
            sb.Append("  ").Append(v.GetType().Name);
            if (name != null) sb.Append(' ').Append(name);
            if (v is CompoundButton cb) sb.Append(cb.Checked ? " [x]" : " [ ]");
            if (!string.IsNullOrEmpty(text)) sb.Append(": ").Append(text.Replace("\n", " / "));
            sb.AppendLine();
        }

        /// <summary>An image button's name where it has no id: the resource name of its image (a bottom bar's buttons).</summary>
        static string ImageName(View v) => v is ImageButton b && b.Id <= 0 && b.ImageResource != 0 ? ResourceTable.NamesOf(b.ImageResource).Where(n => n.type == "drawable").Select(n => n.name).FirstOrDefault() : null;

        public void PrintIfChanged()
        {
            lock (printing)
            {
                var screen = Screen();
                if (screen == lastScreen || screen.Length == 0) return;
                lastScreen = screen;
                output.Write(screen);
                output.Flush();
            }
        }

        void Print(string line) { lock (printing) { output.WriteLine(line); output.Flush(); } }
    }
}
