// Stand-in for the Gcm.Client library and Google's push service (GCM), with only what the app
// calls. Register plays the push service: it issues a new registration id, keeps it and hands it to
// the app's service. A push message reaches the service only once the app is registered.
using System;
using System.Linq;
using Android.App;
using Android.Content;

namespace Gcm.Client
{
    public static class GcmClient
    {
        internal const string MessageAction = "com.google.android.c2dm.intent.RECEIVE";
        internal static string RegistrationId = "";

        public static void CheckDevice(Context context) { }
        public static void CheckManifest(Context context) { }
        public static string GetRegistrationId(Context context) => RegistrationId;

        public static void Register(Context context, params string[] senderIds)
        {
            RegistrationId = Guid.NewGuid().ToString("N");
            var receiver = context.GetType().Assembly.GetTypes().First(t => t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(GcmBroadcastReceiverBase<>));
            ((GcmServiceBase)Activator.CreateInstance(receiver.BaseType.GetGenericArguments()[0])).OnRegistered(context, RegistrationId);
        }
    }

    public abstract class GcmServiceBase : Service
    {
        protected GcmServiceBase(params string[] senderIds) { }
        protected internal abstract void OnRegistered(Context context, string registrationId);
        protected internal abstract void OnMessage(Context context, Intent intent);
    }

    // T is the app's service that hears of push messages.
    public abstract class GcmBroadcastReceiverBase<T> : BroadcastReceiver where T : GcmServiceBase, new()
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action == GcmClient.MessageAction && GcmClient.RegistrationId != "") {
                new T().OnMessage(context, intent);
            }
        }
    }

    public class Resource
    {
        public class String
        {
            public static int library_name;
        }
    }
}
