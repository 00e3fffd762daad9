using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Gcm.Client;
using System;

namespace IPFS.Android {
	[Activity(Label = "IPFS Connect", MainLauncher = true,
	         Theme = "@android:style/Theme.Black.NoTitleBar",
	         LaunchMode = global::Android.Content.PM.LaunchMode.SingleTask)]
	[IntentFilter(new [] {"android.intent.action.VIEW"},
	              DataScheme = "ipfs",
                  DataHost = "open",
	              Categories = new [] {"android.intent.category.DEFAULT", "android.intent.category.BROWSABLE"})]
	public class MainActivity : Activity {
		const string TAG = "Main";

		private FlyOutContainer menu;
		protected View menuButton;
		protected TextView captionTextView;
		protected WebView webView;
		protected ServerController scon;
		// Set while the home page waits for a connection, so OnRestart can subscribe again.
		private bool waitingForNetwork;

		// Divides by density and truncates, e.g. 30 px at density 2.0 gives 15.
		private int ConvertPixelsToDp(float pixelValue) {
			return (int)(pixelValue / this.Resources.DisplayMetrics.Density);
		}	
		// Adding 0.5 before the cast rounds to nearest, e.g. 3 dp at density 1.5 gives 4.5 + 0.5 =
		// 5.
		private int ConvertDpToPixels(int dpValue) {
			return (int)(dpValue * this.Resources.DisplayMetrics.Density + 0.5);
		}

		// With SingleTask launch mode, later intents arrive here instead of creating a new
		// activity. Storing the intent in Intent lets OnResume, which runs afterwards, act on it.
		protected override void OnNewIntent (Intent intent)
		{
			Log.Debug (TAG, "onNewIntent(), intent = " + intent);
			base.OnNewIntent (intent);
			Intent = intent;
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			if (Intent != null) {
				if (Intent.GetBooleanExtra ("notify", false) || "ipfs://open".Equals(Intent.DataString)) {
					Log.Debug (TAG, "Notify Load");
					// Clearing Intent first makes the notification page load only once; a later
					// resume would otherwise load it again.
					Intent = null;
					WebViewLoadViaJavaScript (URLController.Instance.getNotificationPath (scon.appVersion));
				}
			}
		}

		// Masking with SizeMask isolates the screen-size bits; large or xlarge counts as a tablet.
		// OnCreate uses this to lock the orientation.
		public static bool isTablet(Context context) {
			bool xlarge = (context.Resources.Configuration.ScreenLayout & global::Android.Content.Res.ScreenLayout.SizeMask) == global::Android.Content.Res.ScreenLayout.SizeXlarge;
			bool large = (context.Resources.Configuration.ScreenLayout & global::Android.Content.Res.ScreenLayout.SizeMask) == global::Android.Content.Res.ScreenLayout.SizeLarge;
			return (xlarge || large);
		}

		bool IsNetworkConnected {
			get {
				var connectivityManager = (global::Android.Net.ConnectivityManager)GetSystemService (ConnectivityService);
				// With no active network, ActiveNetworkInfo is null and this yields false.
				return connectivityManager.ActiveNetworkInfo != null && connectivityManager.ActiveNetworkInfo.IsConnected;
			}
		}

		protected override void OnCreate (global::Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.MainLayout);

			RequestedOrientation = isTablet(this) ? global::Android.Content.PM.ScreenOrientation.Landscape : global::Android.Content.PM.ScreenOrientation.Portrait;

			scon =  ServerController.Instance;
			// Fills the shared ServerController before getDeviceInfoJSON is logged below, so the
			// log shows these values.
			scon.deviceType = "A";

			scon.deviceManufacture = Build.Manufacturer;
			scon.deviceOSVersion = Build.VERSION.Sdk;
			scon.appVersion = PackageManager.GetPackageInfo (PackageName, 0).VersionName;

			Log.Debug (TAG, "Running on \"{0}\"", Build.Brand);

			// The brand comparison ignores case via ToLower. For a "generic" brand, the GCM checks
			// and the carrier lookup are skipped, so deviceCarrier stays unset.
			if (Build.Brand.ToLower() != "generic") {
				GcmClient.CheckDevice(this);
				GcmClient.CheckManifest(this);
				scon.deviceCarrier = TelephonyManager.FromContext (this).NetworkOperatorName;
			}
			Log.Debug (TAG, String.Format("Device info: \n{0}", scon.getDeviceInfoJSON()));

			var isConnected = IsNetworkConnected;
			// Offline: the handler is subscribed and no page is loaded now.
			// HandleNetworkConnectionStatusChanged loads the home page once a connection appears.
			if (!isConnected) {
				waitingForNetwork = true;
				NetworkChangeReceiver.ConnectionStatusChanged += HandleNetworkConnectionStatusChanged;		
				var builder = new AlertDialog.Builder (this);
				builder.SetMessage(URLController.NetworkNotAvailable);
				// The OK button only dismisses the dialog.
				builder.SetPositiveButton ("OK", (s, e) => { return; });
				builder.Show ();
			}
		
			menu = FindViewById<FlyOutContainer> (Resource.Id.FlyOutContainer);	
			menuButton = FindViewById<View> (Resource.Id.MenuButton);
			menuButton.Click += (sender, e) => menu.AnimatedOpened = !menu.AnimatedOpened;
			// Hidden until onLoginSuccess makes it visible; OnKeyDown also checks this visibility.
			menuButton.Visibility = global::Android.Views.ViewStates.Invisible;
			webView = FindViewById<WebView> (Resource.Id.webView);
			// Required because every load made by WebViewLoadViaJavaScript is a javascript: URL.
			webView.Settings.JavaScriptEnabled = true;
			webView.SetWebViewClient (new HomeWebViewClient (this));
			captionTextView = FindViewById<TextView> (Resource.Id.webViewCaption);
			if (Intent != null && (Intent.GetBooleanExtra ("notify", false) || "ipfs://open".Equals (Intent.DataString))) {
				Intent = null;
				WebViewLoadViaJavaScript (URLController.Instance.getNotificationPath (scon.appVersion));
			} else if (isConnected) {
				WebViewLoadViaJavaScript (URLController.Instance.getHomeUrl (scon.appVersion));
			}
			if (Build.Brand.ToLower() != "generic") {
				var registrationId = GcmClient.GetRegistrationId(this);
				// An empty ID means there is no registration yet. When an ID exists,
				// onLoginSuccess sends it after login.
				if (registrationId == "") {
					GcmClient.Register(this, GcmBroadcastReceiver.SENDER_IDS);
				} else {
					Log.Info(TAG, "GCM Already registered");
				}
			}
		}

		// Events that arrive while still disconnected are ignored. The first connected event
		// clears the flag and unsubscribes, so the home page loads only once.
		void HandleNetworkConnectionStatusChanged (object sender, EventArgs e) {
			if (IsNetworkConnected) {
				Log.Debug(TAG, "Network is now connected");
				waitingForNetwork = false;
				NetworkChangeReceiver.ConnectionStatusChanged -= HandleNetworkConnectionStatusChanged;		
				WebViewLoadViaJavaScript (URLController.Instance.getHomeUrl(scon.appVersion));
			}
		}

		protected override void OnStop ()
		{
			// While stopped, network events no longer reach this activity. waitingForNetwork is
			// left as it is so OnRestart can resubscribe.
			NetworkChangeReceiver.ConnectionStatusChanged -= HandleNetworkConnectionStatusChanged;		
			base.OnStop ();
		}

		protected override void OnRestart ()
		{
			base.OnRestart ();
			// OnStop removed the handler. Add it back, and check now, as the connection may have
			// come while the app was stopped.
			if (waitingForNetwork) {
				NetworkChangeReceiver.ConnectionStatusChanged += HandleNetworkConnectionStatusChanged;
				HandleNetworkConnectionStatusChanged (this, EventArgs.Empty);
			}
		}

		// For example, url x becomes javascript:document.location="x", so the navigation runs
		// inside the current page's script context.
		public void WebViewLoadViaJavaScript(string url) {
			Log.Debug (TAG, String.Format("WebViewLoadViaJavaScript({0})", url));
			webView.LoadUrl (string.Format ("javascript:document.location=\"{0}\"", url));
		}

		class HomeWebViewClient : WebViewClient, IWebView
		{
			private MainActivity activity = null;
			private string TAG = "HomeWebViewClient";

			public HomeWebViewClient(MainActivity owner)
			{
				this.activity = owner;
				// CookieManager is a process-wide singleton, so this turns on cookie acceptance
				// for the whole app.
				CookieManager.Instance.SetAcceptCookie(true);
			}
			public void logInfo(string msg) {
				Log.Info(TAG, msg);
			}
			public void logWarning(string msg) {
				Log.Warn(TAG, msg);
			}
			public void logError(string msg) {
				Log.Error(TAG, msg);
			}
			public void logDebug(string msg) {
				Log.Debug(TAG, msg);
			}

			/// <summary>
			/// Rebuilds the menu with the quoting flag and shows the menu button. Sends the GCM
			/// registration only if an ID has already been obtained.
			/// </summary>
			public void onLoginSuccess(string url, bool showQuoting) {
				logDebug(string.Format("Success login with url: {0}", url));
				activity.FillFlyoutMenu (showQuoting);
				var menuButton = activity.FindViewById (Resource.Id.MenuButton);
				menuButton.Visibility = global::Android.Views.ViewStates.Visible;
			
				string registrationId = GcmClient.GetRegistrationId(activity);
				if (!string.IsNullOrEmpty (registrationId)) {
					PushHandlerService.SendDeviceRegistration (activity, registrationId);
				}
			}

			public void onLoginFailed(string url) {
				logDebug ("Login failed!");
				var webView = activity.FindViewById<WebView> (Resource.Id.webView);
				// Returns to the previous page in the WebView history.
				webView.GoBack ();
			}

			public void onLoggedOut(string url) {
				logDebug ("Logged out!");
				var menuButton = activity.FindViewById (Resource.Id.MenuButton);
				// Only hides the button; the menu items built earlier stay in place until the next
				// FillFlyoutMenu.
				menuButton.Visibility = global::Android.Views.ViewStates.Invisible;
			}

			/// <summary>
			/// okTitle labels the first button. buttons[0] and buttons[1] become the second and
			/// third buttons, and any further entries are ignored. Each action is matched to its
			/// button by index; a null action leaves the button only closing the dialog.
			/// </summary>
			public void messageBox(string title, string msg, string okTitle, Action ok, string[] buttons, Action[] actions) {
				var builder = new AlertDialog.Builder (activity);
				var dialog = builder.Create ();
				dialog.SetTitle (title);
				dialog.SetMessage (msg);
				dialog.SetButton (okTitle, (s, e) => {
					if (ok != null)
						ok();
				});

				if (buttons != null && buttons.Length > 0) {
					dialog.SetButton2(buttons[0], (s, e) => {
						if (actions != null && actions[0] != null) {
							actions[0]();
						}	
					});			
					if (buttons.Length > 1) {
						dialog.SetButton3(buttons[1], (s, e) => {
							if (actions != null && actions.Length > 1 && actions[1] != null) {
								actions[1]();
							}	
						});			
					}
				}

				dialog.Show ();
			}

			public void setTitle(string title) {
				if (activity != null) {
					activity.captionTextView.Text = title;
				}
			}
			public void goToURL(string url) {
				if (activity != null) {
					activity.webView.LoadUrl (url);
				}
			}

			public override void OnPageStarted (WebView view, string url, Bitmap favicon)
			{
				base.OnPageStarted (view, url, favicon);
				// Runs again at the start of every page so later javascript: navigations keep
				// working.
				view.Settings.JavaScriptEnabled = true;
				Log.Debug (TAG, String.Format("START LOAD URL: [{0}]", url));
			}

			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished (view, url);
				Log.Debug (TAG, String.Format("FINISH LOAD URL: [{0}]", url));
			}

			public override void DoUpdateVisitedHistory(WebView view, string url, bool isReload)
			{
				base.DoUpdateVisitedHistory (view, url, isReload);
				Log.Debug (TAG, String.Format("RELOAD LOAD URL: [{0}] {1}", url, isReload));
			}

			public override void OnLoadResource (WebView view, string url)
			{
				base.OnLoadResource (view, url);
			}

			/// <summary>
			/// Returning true cancels the WebView's own load, so a URL loads only when
			/// URLController.shouldStartLoad approves it.
			/// </summary>
			public override bool ShouldOverrideUrlLoading(WebView webView, string url) {
				return !URLController.Instance.shouldStartLoad (url, this);
			}
		}

		// Each item adds two rows to the menu: a clickable label and a 2 dp separator.
		public void FillFlyoutMenu(bool showQuoting=true) {
			var flyOutMenu = FindViewById<LinearLayout>(Resource.Id.FlyOutMenu);
			// Keeps the first two children and removes the rest, so each login replaces the items
			// instead of appending. With exactly two children the count is 0 and nothing is
			// removed.
			flyOutMenu.RemoveViews (2, flyOutMenu.ChildCount - 2);
			URLController.MenuItem[] menuItems = URLController.Instance.getMenu (scon.appVersion, showQuoting);
			foreach (var item in menuItems) {
				var layout = new LinearLayout(flyOutMenu.Context) {
					Orientation = global::Android.Widget.Orientation.Horizontal,
					LayoutParameters = new ViewGroup.MarginLayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
				};
				layout.SetMinimumWidth (25);
				layout.SetMinimumHeight (25);
				layout.SetPadding (ConvertDpToPixels(8), ConvertDpToPixels(12), ConvertDpToPixels(8), ConvertDpToPixels(12));

				var itemLabel = new TextView(flyOutMenu.Context) {
					Text = item.title,
					LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
					Gravity = global::Android.Views.GravityFlags.Left
				};
				itemLabel.SetPadding (ConvertDpToPixels(8), 0, 0, 0);
				itemLabel.SetTextColor (new Color (248, 248, 248, 255));
				// The URL is stored as a tag keyed by menu_url, so the shared click handler can
				// read it back from the sender.
				itemLabel.SetTag (Resource.String.menu_url, item.url);
				itemLabel.Click += (object sender, EventArgs e) => {
					RunOnUiThread(() => {
						// Toggling here closes the open menu before the chosen page loads.
						menu.AnimatedOpened = !menu.AnimatedOpened;
						var url = (sender as TextView).GetTag(Resource.String.menu_url).ToString();
						WebViewLoadViaJavaScript(url);
					});
				};
				layout.AddView (itemLabel);
				flyOutMenu.AddView (layout);

				layout = new LinearLayout (flyOutMenu.Context) {
					Orientation = global::Android.Widget.Orientation.Horizontal,
					LayoutParameters = new ViewGroup.MarginLayoutParams (ViewGroup.LayoutParams.MatchParent, ConvertDpToPixels(2))
				};
				// The right padding is larger than the left, so the separator line stops short of
				// the right edge.
				layout.SetPadding (ConvertDpToPixels(8), 0, ConvertDpToPixels(18), 0);
				var separator = new View(flyOutMenu.Context) { 
					LayoutParameters = new ViewGroup.MarginLayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
				separator.SetBackgroundColor (new Color (228, 228, 228, 171));
				layout.AddView (separator);
				flyOutMenu.AddView (layout);
			}
		}

		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			// The Menu key toggles the menu only while the button is visible, which is after
			// login.
			if (keyCode == Keycode.Menu && menuButton.Visibility == global::Android.Views.ViewStates.Visible) {
				menu.AnimatedOpened = !menu.AnimatedOpened;
				return true;
			} else if (keyCode == Keycode.Back && webView.CanGoBack ()) {
				webView.GoBack ();
				return true;
			}
			return base.OnKeyDown(keyCode, e);
		}

	}
}
