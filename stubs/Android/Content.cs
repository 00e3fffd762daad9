// Stand-in for Android (Android.Content, Android.Content.PM, Android.Content.Res): contexts,
// intents and receivers, with only the members that the app calls.
using System;
using System.Collections.Generic;
using Android.Net;
using Android.Util;
using Android.Views;

namespace Android.Content
{
    public class Context
    {
        public const string ConnectivityService = "connectivity", NotificationService = "notification", WindowService = "window";
        public Res.Resources Resources { get; } = new Res.Resources();
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public string PackageName => (string)Device.Manifest.Attribute("package");
        public string GetString(int resId) => Device.String(resId);

        /// <summary>
        /// Any unlisted name gives a new NotificationManager in this stub, unlike Android, which
        /// returns null for an unknown service name.
        /// </summary>
        public object GetSystemService(string name) => name switch
        {
            ConnectivityService => new ConnectivityManager(),
            WindowService => new WindowManager(),
            _ => new App.NotificationManager(),
        };
    }

    public class Intent
    {
        readonly Dictionary<string, bool> extras = new();
        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = type; }
        internal Type Component;
        public string Action { get; set; }
        public string DataString { get; set; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetValueOrDefault(name, defaultValue);
        public override string ToString() => $"Intent {{ act={Action} dat={DataString} cmp={Component?.Name} }}";
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public string Permission;
    }

    public class DialogClickEventArgs : EventArgs { }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    public enum ScreenOrientation { Landscape = 0, Portrait = 1 }

    // The package's name and version come from Properties/AndroidManifest.xml.
    public class PackageManager
    {
        /// <summary>
        /// The package name and flags are ignored, so an unknown package never throws, unlike
        /// Android's NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) =>
            new PackageInfo { VersionName = (string)Device.Manifest.Attribute(Device.AndroidXml + "versionName") };
    }

    public class PackageInfo
    {
        public string VersionName;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public DisplayMetrics DisplayMetrics => new DisplayMetrics { Density = Device.Density };
        public Configuration Configuration => new Configuration();
    }

    public class Configuration
    {
        public ScreenLayout ScreenLayout => Device.ScreenSize;
    }

    [Flags]
    public enum ScreenLayout { SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15 }
}
