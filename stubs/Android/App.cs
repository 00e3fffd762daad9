// Stand-in for Android (Android.App): activities, services, dialogs and notifications, with only
// the members that the app calls. The device that runs them is Device.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label, Theme;
        public LaunchMode LaunchMode;
        public bool MainLauncher;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions, Categories;
        public string DataScheme, DataHost;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute { }

    public class Activity : Context
    {
        internal View Content;
        internal bool Stopped;
        public Intent Intent { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnNewIntent(Intent intent) { }
        protected internal virtual void OnRestart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnStop() { }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        public void SetContentView(int layoutResID) => Content = Device.Inflate(this, layoutResID);
        /// <summary>
        /// Before SetContentView, Content is null, so this throws a NullReferenceException in this
        /// stub, unlike Android, which returns null.
        /// </summary>
        public View FindViewById(int id) => Content.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        /// <summary>
        /// Runs the action at once on the calling thread, unlike Android, which queues it for the
        /// UI thread when called from another thread.
        /// </summary>
        public void RunOnUiThread(Action action) => action();
    }

    public class Service : Context { }

    // A shown dialog stays until one of its buttons is pressed.
    public class AlertDialog
    {
        readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new();
        public string Title { get; private set; }
        public string Message { get; private set; }
        public IEnumerable<string> Buttons => buttons.Select(b => b.Text);
        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        /// <summary>
        /// All three append to one list in call order, so a repeated call adds another button,
        /// unlike Android, where each sets its own positive, negative or neutral slot and a repeat
        /// replaces it.
        /// </summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => buttons.Add((text, handler));
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => buttons.Add((text, handler));
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => buttons.Add((text, handler));
        public void Show() => Device.Dialogs.Add(this);

        internal void Press(string text)
        {
            var button = buttons.First(b => b.Text == text);
            Device.Dialogs.Remove(this);
            button.Handler(this, new DialogClickEventArgs());
        }

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetMessage(string message) { dialog.SetMessage(message); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(text, handler); return this; }
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public class Notification
    {
        public int Icon;
        public string TickerText, Title, Text;
        public PendingIntent ContentIntent;
        public Notification(int icon, string tickerText) { Icon = icon; TickerText = tickerText; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }
    }

    // A posted notification is kept and printed.
    public class NotificationManager
    {
        /// <summary>
        /// Keeps every notification posted, even under a reused id, unlike Android, which replaces
        /// the shown one with the same id.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            Device.Notifications.Add(notification);
            Console.WriteLine($"Notification {id}: {notification.Title}: {notification.Text}");
        }
    }

    public class PendingIntent
    {
        internal Intent Intent;
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags) => new PendingIntent { Intent = intent };
    }
}
