// Stand-in for Android (Android.OS, Android.Net, Android.Telephony, Android.Util, Android.Graphics,
// Android.Runtime, Android.Preferences): the device's facts and small helpers that the app calls.
using System;
using Android.Content;

namespace Android.OS
{
    public class Bundle { }

    // Settings of the stand-in device, which a test or the phone may change.
    public static class Build
    {
        public static string Brand = "stand-in", Manufacturer = "Stand-in";

        public static class VERSION
        {
            public static string Sdk = "19";
        }
    }
}

namespace Android.Net
{
    public class ConnectivityManager
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        public NetworkInfo ActiveNetworkInfo => Device.Online ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        public bool IsConnected => Device.Online;
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        public static TelephonyManager FromContext(Context context) => new TelephonyManager();
        public string NetworkOperatorName => Device.Carrier;
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public class DisplayMetrics
    {
        public float Density;
    }

    // Writes "D/Tag: text" lines to standard output.
    public static class Log
    {
        public static void Debug(string tag, string msg, params object[] args) => Write("D", tag, msg, args);
        public static void Info(string tag, string msg, params object[] args) => Write("I", tag, msg, args);
        public static void Warn(string tag, string msg, params object[] args) => Write("W", tag, msg, args);
        public static void Error(string tag, string msg, params object[] args) => Write("E", tag, msg, args);

        static void Write(string level, string tag, string msg, object[] args) =>
            Console.WriteLine($"{level}/{tag}: {(args.Length > 0 ? string.Format(msg, args) : msg)}");
    }
}

namespace Android.Graphics
{
    public readonly record struct Color(int R, int G, int B, int A);

    public class Bitmap { }
}

namespace Android.Runtime
{
    public static class Extensions
    {
        public static T JavaCast<T>(this object instance) => (T)instance;
    }

    public static class ResourceIdManager
    {
        static bool updated;

        // Runs the app's Resource.UpdateIdValues once.
        public static void UpdateIdValues()
        {
            if (!updated) {
                updated = true;
                Device.Resource(null).GetMethod("UpdateIdValues").Invoke(null, null);
            }
        }
    }
}

namespace Android.Preferences
{
    // Named by MainActivity's usings; nothing in it is called.
    public static class PreferenceManager { }
}
