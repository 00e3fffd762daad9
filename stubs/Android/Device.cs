// Not Android's API: the stand-in device's own controls, for the stand-in phone and the tests. It
// holds the device's facts, launches the app, takes a user's actions and reads the app's
// Properties/AndroidManifest.xml and Resources/ from the output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android
{
    public static class Device
    {
        public static string Carrier = "Stand-in Mobile";
        public static ScreenLayout ScreenSize = ScreenLayout.SizeNormal;
        public static float Density = 1.5f;
        public static bool Online = true;
        public static readonly List<Notification> Notifications = new();
        internal static readonly List<AlertDialog> Dialogs = new();
        internal static readonly XNamespace AndroidXml = "http://schemas.android.com/apk/res/android";
        static readonly List<Activity> running = new();
        static Assembly app;

        public static Activity Current => running.LastOrDefault();
        public static AlertDialog Dialog => Dialogs.LastOrDefault();

        // A new device: nothing running, shown, posted or registered; online, with its default brand.
        public static void Reset()
        {
            Stop();
            Dialogs.Clear();
            Notifications.Clear();
            Online = true;
            ScreenSize = ScreenLayout.SizeNormal;
            Build.Brand = "stand-in";
            Gcm.Client.GcmClient.RegistrationId = "";
        }

        // Starts the app's MainLauncher activity, or the one that takes the link uri.
        public static void Launch(Assembly appAssembly, string uri = null)
        {
            app = appAssembly;
            Runtime.ResourceIdManager.UpdateIdValues();
            Start(uri != null ? ViewIntent(uri) : new Intent { Component = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true) });
        }

        public static Intent ViewIntent(string uri) => new Intent { Action = "android.intent.action.VIEW", DataString = uri };

        // A running SingleTask activity gets the intent through OnNewIntent; else a new one is created.
        public static void Start(Intent intent)
        {
            var type = intent.Component ?? Declared(intent).First(t => t.IsSubclassOf(typeof(Activity)));
            var activity = running.FirstOrDefault(a => a.GetType() == type);
            if (activity != null && type.GetCustomAttribute<ActivityAttribute>().LaunchMode == LaunchMode.SingleTask) {
                activity.OnNewIntent(intent);
            } else {
                activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                running.Add(activity);
                activity.OnCreate(null);
            }
            Resume(activity);
        }

        // The home key: the app goes to the background, stopped but still running.
        public static void Home()
        {
            Current.Stopped = true;
            Current.OnStop();
        }

        // The user comes back to the app: a stopped activity restarts, then resumes.
        public static void Resume() => Resume(Current);

        static void Resume(Activity activity)
        {
            if (activity.Stopped) {
                activity.Stopped = false;
                activity.OnRestart();
            }
            activity.OnResume();
        }

        public static void Broadcast(Intent intent)
        {
            foreach (var type in Declared(intent).Where(t => t.IsSubclassOf(typeof(BroadcastReceiver)))) {
                ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Current ?? new Context(), intent);
            }
        }

        // The app's classes whose [IntentFilter] takes the intent's action, scheme and host.
        static IEnumerable<Type> Declared(Intent intent) => app.GetTypes().Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f =>
            f.Actions.Contains(intent.Action) && (intent.DataString == null || intent.DataString.StartsWith(f.DataScheme + "://" + f.DataHost))));

        public static void Network(bool on)
        {
            Online = on;
            Broadcast(new Intent { Action = ConnectivityManager.ConnectivityAction });
        }

        public static void Push() => Broadcast(new Intent { Action = Gcm.Client.GcmClient.MessageAction });
        public static void TapNotification() => Start(Notifications.Last().ContentIntent.Intent);
        public static bool Key(Keycode key) => Current.OnKeyDown(key, new KeyEvent());
        public static void Press(string button) => Dialog.Press(button);
        public static void Link(string url) => Shown().Select(s => s.View).OfType<WebView>().First().Navigate(url);
        public static void Tap(string name) => Shown().First(s => IdName(s.View.Id) == name || (s.View as TextView)?.Text == name).View.PerformClick();

        public static void Stop()
        {
            foreach (var activity in running) {
                activity.OnStop();
            }
            running.Clear();
        }

        // The running activity's shown views, each with its depth; none while it is in the background.
        public static IEnumerable<(View View, int Depth)> Shown() => Current == null || Current.Stopped ? Enumerable.Empty<(View, int)>() : Walk(Current.Content, 0);

        static IEnumerable<(View, int)> Walk(View view, int depth) =>
            view.Visibility != ViewStates.Visible ? Enumerable.Empty<(View, int)>() :
            new[] { (view, depth) }.Concat((view as ViewGroup)?.Children.SelectMany(c => Walk(c, depth + 1)) ?? Enumerable.Empty<(View, int)>());

        // The app's Resource class, or its nested class of that kind (Id, Layout, String).
        internal static Type Resource(string kind)
        {
            var resource = app.GetTypes().First(t => t.Name == "Resource");
            return kind == null ? resource : resource.GetNestedType(kind);
        }

        public static string IdName(int id) => Name("Id", id);
        static string Name(string kind, int id) => Resource(kind).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
        static int Id(string kind, string name) => (int)Resource(kind).GetField(name).GetValue(null);
        static string File(params string[] path) => Path.Combine(new[] { AppContext.BaseDirectory }.Concat(path).ToArray());
        static XElement manifest, strings;
        internal static XElement Manifest => manifest ??= XElement.Load(File("Properties", "AndroidManifest.xml"));

        internal static string String(int id) => (strings ??= XElement.Load(File("Resources", "values", "Strings.xml"))).Elements("string")
            .First(e => (string)e.Attribute("name") == Name("String", id)).Value;

        internal static View Inflate(Context context, int layout) =>
            Inflate(context, XElement.Load(File("Resources", "layout", Name("Layout", layout) + ".axml")));

        // Each element becomes its view; android:id, text and visibility are read, children are added in order.
        static View Inflate(Context context, XElement element)
        {
            var name = element.Name.LocalName;
            var type = name.Contains('.') ? app.GetType(name) :
                new[] { "Widget", "Views", "Webkit" }.Select(ns => typeof(View).Assembly.GetType("Android." + ns + "." + name)).First(t => t != null);
            var view = (View)Activator.CreateInstance(type, context, null);
            var id = (string)element.Attribute(AndroidXml + "id");
            if (id != null) {
                view.Id = Id("Id", id.Substring("@+id/".Length));
            }
            var visibility = (string)element.Attribute(AndroidXml + "visibility");
            if (visibility != null) {
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            }
            var text = (string)element.Attribute(AndroidXml + "text");
            if (view is TextView textView && text != null) {
                textView.Text = text.StartsWith("@string/") ? context.GetString(Id("String", text.Substring("@string/".Length))) : text;
            }
            foreach (var child in element.Elements()) {
                ((ViewGroup)view).AddView(Inflate(context, child));
            }
            return view;
        }
    }
}
