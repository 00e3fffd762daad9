/*
 * Takes GCM's callbacks for the app: a new registration id is logged and reported to the portal,
 * and each push message becomes a status-bar notification. Reporting stores the id on the shared
 * ServerController before the URL is built from URLController's registration path and
 * ServerController's device query string, then sends it on a thread-pool task. Sender ids come
 * from GcmBroadcastReceiver.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Gcm.Client;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace IPFS.Android {
	[Service]
	public class PushHandlerService : GcmServiceBase {
		const string TAG = "PushHandlerService";

		public PushHandlerService () : base (GcmBroadcastReceiver.SENDER_IDS)
		{
		}

		protected override void OnRegistered (Context context, string registrationId)
		{
			Log.Info (TAG, "GCM Registered: " + registrationId);
			SendDeviceRegistration (context, registrationId);
		}

		/// <summary>
		/// Posts a notification; tapping it opens MainActivity with "notify", which shows the
		/// notifications page.
		/// </summary>
		protected override void OnMessage (Context context, Intent intent)
		{
			var title = context.GetString (Resource.String.msg_title);
			var uiIntent = new Intent (context, typeof(MainActivity));
			uiIntent.PutExtra ("notify", true);
			var notification = new Notification (Resource.Drawable.Icon, title);
			notification.SetLatestEventInfo (context, title, context.GetString (Resource.String.msg_desc), PendingIntent.GetActivity (context, 0, uiIntent, 0));
			var notificationManager = (NotificationManager)context.GetSystemService (Context.NotificationService);
			// Fixed id 1: each new message replaces the earlier notification instead of adding
			// another.
			notificationManager.Notify (1, notification);
		}

		/// <summary>
		/// Stores the id as the device token and sends the device info to the portal, off the UI
		/// thread.
		/// </summary>
		public static void SendDeviceRegistration (Context context, string registrationId)
		{
			var scon = ServerController.Instance;
			scon.deviceToken = registrationId;
			var url = URLController.Instance.getDeviceRegistrationPath (scon.appVersion) + scon.getDeviceInfoQueryString ("&");
			Log.Debug (TAG, "Sending device registration: " + url);
			// The caller returns at once; a network error or a non-success status is only logged,
			// with no retry and nothing reported back.
			Task.Run (async () => {
				try {
					using (var client = new HttpClient ()) {
						(await client.GetAsync (url)).EnsureSuccessStatusCode ();
					}
				} catch (Exception e) {
					Log.Error (TAG, "Device registration failed: " + e.Message);
				}
			});
		}
	}
}
