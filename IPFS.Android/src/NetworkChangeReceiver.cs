/*
 * Forwards each connectivity-change broadcast to subscribers of the static ConnectionStatusChanged
 * event, with no details of the new network state.
 */
using Android.App;
using Android.Content;
using System;

namespace IPFS.Android {
	[BroadcastReceiver]
	[IntentFilter (new [] { global::Android.Net.ConnectivityManager.ConnectivityAction })]
	public class NetworkChangeReceiver : BroadcastReceiver {
		public static event EventHandler ConnectionStatusChanged;

		public override void OnReceive (Context context, Intent intent)
		{
			if (ConnectionStatusChanged != null) {
				ConnectionStatusChanged (this, EventArgs.Empty);
			}
		}
	}
}
