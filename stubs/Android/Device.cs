// The stand-in Android device: installs the app from its build output (its Resource class,
// Resources/, Assets/ and Properties/AndroidManifest.xml), runs its activities one event at a time
// as Android's main thread would, and records toasts, opened links, shares and ads. RunConsole
// drives it from text commands. A plain stand-in, not an emulator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Ads;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public class DeviceException : Exception
    {
        public DeviceException(string message) : base(message) { }
    }

    public class Device
    {
        internal static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly string[] buttons = { "positive", "neutral", "negative" };

        readonly Dictionary<string, Dictionary<string, int>> values = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<string, Dictionary<string, string>> strings = new Dictionary<string, Dictionary<string, string>>();
        readonly HashSet<string> declared;
        readonly HashSet<string> styles;
        readonly string appLabel;
        readonly string grants;
        readonly Type launcher;
        readonly List<Activity> stack = new List<Activity>();
        readonly Queue<Action> posted = new Queue<Action>();
        readonly Looper looper;
        Activity picker;
        int pickCode;

        public static Device Current { get; private set; }
        public string AppDir { get; }
        public bool Online { get; set; } = true;
        public bool Closed { get; private set; }
        public List<string> Toasts { get; } = new List<string>();
        public List<string> Opened { get; } = new List<string>();
        public List<string> Shared { get; } = new List<string>();
        public List<string> Ads { get; } = new List<string>();
        public HashSet<string> Granted { get; } = new HashSet<string>();
        public Activity Top => stack.LastOrDefault();

        // Installs the app: a new process with the default locale, the app's private folder, and
        // the permissions granted at earlier starts.
        public Device(Assembly app)
        {
            Current = this;
            looper = new Looper(this);
            Java.Util.Locale.Default = new Java.Util.Locale("en", "GB");
            AppDir = Path.GetDirectoryName(app.Location);
            var resource = app.GetTypes().Single(t => t.Name == "Resource" && t.DeclaringType == null);
            foreach (var kind in resource.GetNestedTypes())
                values[kind.Name] = kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral)
                    .ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
            var manifest = XDocument.Load(Path.Combine(AppDir, "Properties", "AndroidManifest.xml")).Root;
            // A permission whose maxSdkVersion is below 33 counts as undeclared, so a request for
            // it is denied; one without maxSdkVersion always counts.
            declared = manifest.Elements("uses-permission")
                .Where(p => ((int?)p.Attribute(android + "maxSdkVersion") ?? int.MaxValue) >= (int)Android.OS.Build.VERSION.SdkInt)
                .Select(p => (string)p.Attribute(android + "name")).ToHashSet();
            styles = Directory.EnumerateDirectories(Path.Combine(AppDir, "Resources"), "values*")
                .SelectMany(d => Directory.EnumerateFiles(d, "*.xml")).SelectMany(f => XDocument.Load(f).Root.Elements("style"))
                .Select(s => (string)s.Attribute("name")).ToHashSet();
            appLabel = (string)manifest.Element("application").Attribute(android + "label");
            launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            // Grants are kept in a file beside the personal folder, so they outlive this Device
            // and are read back by the next one.
            grants = Path.Combine(Path.GetDirectoryName(personal), ".standin-granted");
            if (File.Exists(grants))
                Granted.UnionWith(File.ReadAllLines(grants));
        }

        // ---- resources ----

        internal int Value(string kind, string name) =>
            values.TryGetValue(kind, out var names) && names.TryGetValue(name, out var value) ? value
            : throw new Resources.NotFoundException("Resource." + kind + "." + name + " is not in the designer");

        internal string Name(string kind, int id)
        {
            var name = values[kind].FirstOrDefault(p => p.Value == id).Key
                ?? throw new Resources.NotFoundException("no Resource." + kind + " has the value " + id);
            if (kind == "Drawable" && !Directory.EnumerateFiles(Path.Combine(AppDir, "Resources", "drawable"), name + ".*").Any())
                throw new Resources.NotFoundException("Resources/drawable has no " + name);
            return name;
        }

        // The Resource.Id value of an element's android:id ("@+id/x"), 0 without one.
        internal int ElementId(XElement e)
        {
            var id = (string)e.Attribute(android + "id");
            return id == null ? 0 : Value("Id", id.Substring(id.IndexOf('/') + 1));
        }

        internal XDocument Xml(string kind, string folder, int id) =>
            XDocument.Load(Path.Combine(AppDir, "Resources", folder, Name(kind, id) + ".xml"));

        internal string GetString(int id, Java.Util.Locale locale)
        {
            var name = Name("String", id);
            foreach (var folder in new[] { "values-" + locale.Language, "values" })
            {
                if (!strings.TryGetValue(folder, out var table))
                {
                    var file = Path.Combine(AppDir, "Resources", folder, "strings.xml");
                    strings[folder] = table = !File.Exists(file) ? new Dictionary<string, string>()
                        : XDocument.Load(file).Root.Elements("string").ToDictionary(s => (string)s.Attribute("name"), s => Unescape(s.Value));
                }
                if (table.TryGetValue(name, out var text))
                    return text;
            }
            throw new Resources.NotFoundException("no string " + name);
        }

        static string Unescape(string text)
        {
            if (text.Length > 1 && text[0] == '"' && text[^1] == '"')
                text = text[1..^1];
            return text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\\\", "\\");
        }

        internal string Resolve(Context context, string value) =>
            value == null ? "" : value.StartsWith("@string/") ? context.Resources.GetString(Value("String", value.Substring(8))) : value;

        // A string of the app in the current locale, as a screen would show it.
        public string String(string name) => GetString(Value("String", name), Java.Util.Locale.Default);

        // ---- activities ----

        internal void Post(Action work) => posted.Enqueue(work);

        void Open(Type type, Intent intent)
        {
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            if (attribute?.Theme is string theme && !styles.Contains(theme.Substring(theme.IndexOf('/') + 1)))
                throw new Resources.NotFoundException("no style " + theme);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Title = Resolve(activity, attribute?.Label ?? appLabel);
            stack.Add(activity);
            // OnCreate and OnResume run straight through here inside one queued step, and the
            // options menu is built right after them.
            activity.Create();
            activity.Resume();
            activity.Menu = new OptionsMenu();
            activity.OnCreateOptionsMenu(activity.Menu);
        }

        internal void StartActivity(Intent intent)
        {
            if (intent.Component != null)
                Post(() => Open(intent.Component, intent));
            else if (intent.Action == Intent.ActionView && intent.Data != null)
                Opened.Add(intent.Data.ToString());
            else
                throw new DeviceException("no activity handles this intent");
        }

        internal void StartActivityForResult(Activity activity, Intent intent, int requestCode)
        {
            if (intent.Action != Intent.ActionChooser || intent.Target?.MimeType != "image/*")
                throw new DeviceException("no activity handles this intent");
            picker = activity;
            pickCode = requestCode;
        }

        internal void Finish(Activity activity)
        {
            int at = stack.IndexOf(activity);
            if (at < 0)
                return;
            stack.RemoveAt(at);
            // Finishing the last activity closes the app, and any later command throws; the
            // activity below is resumed only when the top one was finished.
            if (stack.Count == 0)
                Closed = true;
            else if (at == stack.Count)
                Post(Top.Resume);
        }

        internal void Recreate(Activity activity) => Post(() =>
        {
            int at = stack.IndexOf(activity);
            if (at < 0)
                return;
            stack.RemoveAt(at);
            Open(activity.GetType(), activity.Intent);
        });

        // The user's answer to the prompt: what the manifest declares is granted, the rest denied,
        // and the grant is kept with the installed app across starts.
        internal void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Post(() =>
        {
            var results = permissions.Select(p => declared.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
            Granted.UnionWith(permissions.Where(declared.Contains));
            File.WriteAllLines(grants, Granted);
            activity.OnRequestPermissionsResult(requestCode, permissions, results);
        });

        // Runs one user event, then the work that it posted, on this thread as the main looper.
        void Do(Action command)
        {
            if (Closed)
                throw new DeviceException("the app is closed");
            var old = SynchronizationContext.Current;
            // With the looper as SynchronizationContext, continuations of awaits started here are
            // queued on posted, and the loop empties that queue before Do returns, unlike
            // Android's looper, which keeps running.
            SynchronizationContext.SetSynchronizationContext(looper);
            try
            {
                command();
                while (posted.Count > 0)
                    posted.Dequeue()();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        class Looper : SynchronizationContext
        {
            readonly Device device;
            public Looper(Device device) { this.device = device; }
            public override void Post(SendOrPostCallback d, object state) => device.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
        }

        // ---- what a user does ----

        public void Launch() => Do(() => Open(launcher, new Intent()));
        public void Tap(string id) => Do(() => Usable(id).PerformClick());
        public void Hold(string id) => Do(() => Usable(id).PerformLongClick());
        public void Check(string id) => Do(() => As<RadioButton>(Usable(id), id).Checked = true);
        public void Item(int n) => Do(() => List(n).PerformItemClick(n));
        public void HoldItem(int n) => Do(() => List(n).PerformItemLongClick(n));
        public void Network(bool on) => Online = on;

        public void Type(string id, string text) => Do(() =>
        {
            if (id == "dialog")
                As<EditText>(Dialog?.View, "the dialog's field").Text = text;
            else
                As<EditText>(Usable(id), id).Text = text;
        });

        public void Menu(string id) => Do(() =>
        {
            var item = Modal().Menu?.Items.FirstOrDefault(i => i.ItemId == IdOf(id))
                ?? throw new DeviceException("the menu has no " + id);
            Top.OnOptionsItemSelected(item);
        });

        public void Press(string which) => Do(() =>
        {
            var dialog = Dialog ?? throw new DeviceException("no dialog is open");
            int k = Array.IndexOf(buttons, which);
            if (k < 0 || dialog.Labels[k] == null)
                throw new DeviceException("the dialog has no " + which + " button");
            Top.Dialogs.Remove(dialog);
            // The dialog is closed before its handler runs; -1, -3 and -2 are Android's
            // BUTTON_POSITIVE, BUTTON_NEUTRAL and BUTTON_NEGATIVE values.
            dialog.Handlers[k]?.Invoke(dialog, new DialogClickEventArgs(new[] { -1, -3, -2 }[k]));
        });

        public void Pick(string path) => Do(() =>
        {
            var activity = picker ?? throw new DeviceException("nothing asks for a picture");
            picker = null;
            // The result carries a file: URI of the absolute path, the one scheme for which
            // IOUtil.getPath returns a path.
            activity.ActivityResult(pickCode, Result.Ok, new Intent { Data = Android.Net.Uri.Parse(new Uri(Path.GetFullPath(path)).AbsoluteUri) });
        });

        public void Back() => Do(() =>
        {
            // Back with a dialog open just closes it, running none of its button handlers.
            if (Dialog != null)
                Top.Dialogs.Remove(Dialog);
            else
                Top.OnBackPressed();
        });

        // ---- what a user sees ----

        public AlertDialog Dialog => Top?.Dialogs.LastOrDefault();

        int IdOf(string id) => values["Id"].TryGetValue(id, out var value) ? value : throw new DeviceException("no id " + id);

        public View Find(string id)
        {
            int value = IdOf(id);
            return Top?.Content?.Tree.FirstOrDefault(v => v.Id == value);
        }

        public string Text(string id) => (Find(id) as TextView)?.Text;

        Activity Modal() => Dialog == null ? Top : throw new DeviceException("a dialog is open");

        View Usable(string id)
        {
            Modal();
            var view = Find(id) ?? throw new DeviceException("no " + id + " on this screen");
            // A disabled, invisible or gone view cannot be tapped or typed into, as a user could
            // not reach it.
            if (!view.Enabled || view.Visibility != ViewStates.Visible)
                throw new DeviceException(id + " is not enabled");
            return view;
        }

        static T As<T>(View view, string what) where T : View =>
            view as T ?? throw new DeviceException(what + " is not a " + typeof(T).Name);

        ListView List(int n)
        {
            Modal();
            var list = Top.Content?.Tree.OfType<ListView>().FirstOrDefault(l => l.Adapter != null)
                ?? throw new DeviceException("no list on this screen");
            if (n < 0 || n >= list.Adapter.Count)
                throw new DeviceException("the list has no row " + n);
            return list;
        }

        List<string> Rows(ListView list) => Enumerable.Range(0, list.Adapter?.Count ?? 0)
            .Select(i => string.Join(" | ", list.Adapter.GetView(i, null, list).Tree.Where(v => v.Id != 0).Select(v => v.Shown)))
            .ToList();

        public List<string> Rows() => Rows(Top.Content.Tree.OfType<ListView>().First());

        public string Screen()
        {
            if (Closed)
                return "the app is closed\n";
            var s = new StringBuilder(Top.GetType().Name + ": " + Top.Title + "\n");
            foreach (var view in Top.Content?.Tree ?? Enumerable.Empty<View>())
            {
                if (view.Id == 0 || view is AdView)
                    continue;
                s.Append("  " + view.GetType().Name + " " + Name("Id", view.Id) + " " + view.Shown);
                s.Append(view.Visibility != ViewStates.Visible ? " hidden" : !view.Enabled ? " disabled" : "").Append('\n');
                if (view is ListView list)
                    foreach (var (row, i) in Rows(list).Select((r, i) => (r, i)))
                        s.Append("    " + i + ": " + row + "\n");
            }
            if (Top.Menu?.Items.Count > 0)
                s.Append("  menu: " + string.Join(" | ", Top.Menu.Items.Select(i => Name("Id", i.ItemId) + " " + i.Title)) + "\n");
            if (Dialog is AlertDialog d)
            {
                s.Append("  dialog: " + string.Join(" - ", new[] { d.Title, d.Message }.Where(t => !string.IsNullOrEmpty(t))) + "\n");
                if (d.View is TextView field)
                    s.Append("    field " + field.Shown + "\n");
                s.Append("    buttons: " + string.Join(" | ", buttons.Where((b, k) => d.Labels[k] != null).Select(b => b + " " + d.Labels[Array.IndexOf(buttons, b)])) + "\n");
            }
            return s.ToString();
        }

        // ---- the console ----

        public int RunConsole(TextReader input, TextWriter output)
        {
            int toasts = 0, opened = 0, shared = 0, ads = 0;
            void Report()
            {
                foreach (var t in Toasts.Skip(toasts)) output.WriteLine("toast: " + t);
                foreach (var o in Opened.Skip(opened)) output.WriteLine("opened: " + o);
                foreach (var f in Shared.Skip(shared)) output.WriteLine("shared: " + f);
                if (Ads.Count > ads) output.WriteLine("ads: " + string.Join(", ", Ads.Skip(ads)));
                (toasts, opened, shared, ads) = (Toasts.Count, Opened.Count, Shared.Count, Ads.Count);
                output.WriteLine(Screen());
            }
            try
            {
                Launch();
                Report();
                // Reading stops at end of input, at quit, or once the app has closed.
                for (string line; !Closed && (line = input.ReadLine()) != null;)
                {
                    var words = line.Trim().Split(' ', 2);
                    var rest = words.Length > 1 ? words[1] : "";
                    if (words[0] == "quit")
                        break;
                    output.WriteLine("> " + line.Trim());
                    try
                    {
                        Command(words[0], rest);
                    }
                    catch (DeviceException e)
                    {
                        output.WriteLine("? " + e.Message);
                        // A refused command prints its reason after "? " and the screen is not
                        // reported again.
                        continue;
                    }
                    Report();
                }
                return 0;
            }
            catch (Exception e) when (!(e is DeviceException))
            {
                output.WriteLine("the app stopped: " + e);
                return 1;
            }
        }

        void Command(string command, string rest)
        {
            var two = rest.Split(' ', 2);
            switch (command)
            {
                case "tap": Tap(rest); break;
                case "hold": Hold(rest); break;
                case "type": Type(two[0], two.Length > 1 ? two[1] : ""); break;
                case "check": Check(rest); break;
                // A number that does not parse becomes -1, which List then refuses as no such row.
                case "item": Item(int.TryParse(rest, out var n) ? n : -1); break;
                case "hold-item": HoldItem(int.TryParse(rest, out var m) ? m : -1); break;
                case "menu": Menu(rest); break;
                case "press": Press(rest); break;
                case "pick": Pick(rest); break;
                case "back": Back(); break;
                case "network": Network(rest != "off"); break;
                default: throw new DeviceException("unknown command " + command);
            }
        }
    }
}
