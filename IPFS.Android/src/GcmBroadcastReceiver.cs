using Android.App;
using Android.Content;
using Gcm.Client;

namespace IPFS.Android {
	[BroadcastReceiver (Permission = "com.google.android.c2dm.permission.SEND")]
	[IntentFilter (new [] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new [] { "@PACKAGE_NAME@" })]
	[IntentFilter (new [] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new [] { "@PACKAGE_NAME@" })]
	public class GcmBroadcastReceiver : GcmBroadcastReceiverBase<PushHandlerService> {
		// A placeholder: the portal's GCM sender id is not in the project's files.
		public static string[] SENDER_IDS = new [] { "000000000000" };
	}
}
