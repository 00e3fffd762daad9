// The stand-in phone: it does the part of the Android host that starts this app, and no more. It
// launches the app through its MainLauncher activity (online, or with --offline; a URI argument
// starts it from that link), then takes one user action a line from standard input through the
// stand-in's Device API and prints the screen after each. At the end of input it stops the app.
using System;
using System.Linq;
using Android;
using Android.Views;
using Android.Webkit;
using Android.Widget;

Device.Online = !args.Contains("--offline");
Device.Launch(typeof(IPFS.Android.MainActivity).Assembly, args.FirstOrDefault(a => a.Contains("://")));
Screen();
for (string line; (line = Console.ReadLine()) != null;) {
    var words = line.Trim().Split(' ', 2);
    var arg = words.Length > 1 ? words[1].Trim() : "";
    Action action = (words[0], arg) switch {
        ("link", not "") => () => Device.Link(arg),
        ("tap", not "") => () => Device.Tap(arg),
        ("key", "menu") => () => Device.Key(Keycode.Menu),
        ("key", "back") => () => Device.Key(Keycode.Back),
        ("press", not "") => () => Device.Press(arg),
        ("network", "on" or "off") => () => Device.Network(arg == "on"),
        ("push", "") => Device.Push,
        ("notification", "") => Device.TapNotification,
        ("view", not "") => () => Device.Start(Device.ViewIntent(arg)),
        ("home", "") => Device.Home,
        ("resume", "") => Device.Resume,
        _ => null,
    };
    if (action == null) {
        Console.WriteLine("actions: link URL, tap TEXT, key menu, key back, press TITLE, network on, network off, push, notification, view URI, home, resume");
        continue;
    }
    try {
        action();
    } catch (Exception e) when (e is InvalidOperationException or NullReferenceException) {
        Console.WriteLine("not possible now: " + e.Message);
    }
    Screen();
}
Device.Stop();

// Each shown view with its id name and text, indented by depth; the web view's URL; the dialog showing.
static void Screen()
{
    Console.WriteLine("--- screen");
    foreach (var (view, depth) in Device.Shown()) {
        var id = Device.IdName(view.Id);
        Console.WriteLine(new string(' ', 2 * depth) + view.GetType().Name + (id == null ? "" : " #" + id)
            + (view is TextView { Text: { Length: > 0 } text } ? $" \"{text}\"" : "") + (view is WebView web ? " " + web.Url : ""));
    }
    if (Device.Dialog is { } dialog) {
        Console.WriteLine($"dialog: {dialog.Title} | {dialog.Message} | [{string.Join("] [", dialog.Buttons)}]");
    }
}
