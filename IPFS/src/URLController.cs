using System;
using System.Linq;

namespace IPFS
{
    public class URLController
    {
        /// <summary>
        /// Nav ids tie menu entries to lookups. Home uses 0 and the two unnamed entries use 3 and
        /// 4.
        /// </summary>
        private const int AccountList = 1;
        private const int Quoting = 2;

        public class MenuItem
        {
            public string title;
            public string url;
            public int nav;
        };

        public static string NetworkNotAvailable = "Network unavailable, please check your connection";
        private static URLController instance;
        private static object sync = new object();
        /// <summary>
        /// One-shot flag: the next getHomeUrl call returns the notifications page and clears the
        /// flag.
        /// </summary>
        public bool showNotification = false;

        public static URLController Instance
        {       
            get {
                lock (sync){
                    if (instance == null){
                        instance = new URLController();
                    }
                }
                return instance;
            }
        }

        public string getBaseDomain()
        {
            return "www.premiumportal.example";
        }

        public string getBasePath ()
        {
            return string.Format("https://{0}/", getBaseDomain());
        }

        public string getDeviceRegistrationPath(string versionString)
        {
            return string.Format("{0}mobile/DeviceSettings.aspx?native=true&appVersion={1}", getBasePath (), versionString);
        }

        public string getNotificationPath(string versionString)
        {
            return string.Format("{0}mobile/private/newnotifications.aspx?native=true&appVersion={1}", getBasePath (), versionString);
        }

        protected string menuVersion;

        public MenuItem[] getMenu(string version, bool showQuoting = true)
        {
            this.menuVersion = version;
            var menu = new MenuItem[] {
                new MenuItem (){ title = "Account Status", url = getBasePath() + "mobile/private/AccountList.aspx?native=true&appVersion=" + version, nav=AccountList},
                new MenuItem (){ title = "View Quotes", url = getBasePath() + "private/quoting/existingquotelist.aspx?native=true&appVersion=" + version, nav=Quoting},
                new MenuItem (){ title = "Message Center", url = getBasePath() + "mobile/private/Message.aspx?native=true&appVersion=" + version, nav=3},
                new MenuItem (){ title = "Alert Notification Settings", url = getBasePath() + "mobile/private/Alerts.aspx?native=true&appVersion=" + version, nav=4}
            };

            // With showQuoting false, the View Quotes entry is dropped and three entries remain.
            return showQuoting ? menu : menu.Where(m => m.nav != Quoting).ToArray();
        }

        string getUrl(string version, int nav)
        {
            // Always asks for the full menu so the quoting entry can be found. First throws if no
            // entry has that nav. The getMenu call also overwrites menuVersion.
            return getMenu(version, true).First(m => m.nav == nav).url;
        }

        public string getAccountListUrl(string version)
        {
            return getUrl (version, AccountList);
        }

        public string getHomeUrl(string version)
        {
            if (showNotification) {
                showNotification = false;
                return getNotificationPath(version);
            }

            return getBasePath() + "mobile/default.aspx?native=true&appVersion=" + version;
        }

        private static string lastRequest = "";

        public bool shouldStartLoad(string request, IWebView webView)
        {
            webView.logDebug(string.Format("Goto url: {0}", request));
            // A repeat of the previous request loads and clears the memory. This is how
            // goToURL(request) from the quote confirmation gets through after the first call
            // returned false.
            if (request == lastRequest) {
                lastRequest = "";
                return true;
            }
            lastRequest = request;
            if (request.StartsWith(getBasePath() + "Error.aspx?Err=")) {
                // Takes everything after "Err=" and turns "+" and "%20" into spaces, so
                // "...Error.aspx?Err=Bad+login" shows "Bad login". Other escapes stay as they are.
                string error = request.Substring (request.IndexOf ("Err=") + 4);
                error = error.Replace("+", " ");
                error = error.Replace("%20", " ");
                webView.messageBox("Error", error, "OK", null, null, null);

                return false;
            }

            int endOfURL = request.IndexOf('?');
            // A query is stripped only when '?' sits above index 0. The path is lowercased so it
            // matches the lowercase paths built below.
            string subReq = endOfURL > 0 ? request.Substring(0, endOfURL) : request;
            subReq = subReq.ToLower();
            webView.logDebug(string.Format("subReq = {0}", subReq));

            if (subReq.Equals(getBasePath () + "mobile/private/newnotifications.aspx")) {
                webView.setTitle("IPFS Connect Notifications");
                return true;
            }

            if (subReq.Equals(getBasePath () + "private/quoting/existingquotelist.aspx")) {
                // Cancel clears lastRequest, so a later tap on the quotes link prompts again.
                webView.messageBox ("View Quotes",
                                    "Are you sure you want to go to the full site to view your Quotes?",
                                    "OK",
                                    () => { webView.goToURL(request); webView.setTitle("View Quotes"); },
                                    new string[]{ "Cancel" },
                                    new Action[] { () => lastRequest = "" });
                return false;
            }

            // Calling getHomeUrl here consumes a pending showNotification flag.
            var menu = new [] { new MenuItem() { 
                                        title = "Home", 
                                        url = this.getHomeUrl(this.menuVersion),
                                        nav = 0 }
            }.Concat(getMenu(this.menuVersion, true));

            foreach (var item in menu) {
                var endOfURLItem = item.url.IndexOf('?');
                string subUrl = endOfURLItem > 0 ? item.url.Substring (0, endOfURLItem) : item.url;
                subUrl = subUrl.ToLower ();
                webView.logDebug(string.Format("\tsubUrl = {0}", subUrl));
                // Requests with a query are compared by lowercased path. Without a query, the full
                // URL must equal the item's URL exactly.
                if (endOfURL > 0 ? subUrl.Equals (subReq) : item.url.Equals(request))
                {
                    if (request.Contains("logout=true")) {
                        webView.onLoggedOut (request);
                    }

                    webView.setTitle (item.title);
                    lastRequest = "";

                    return true;
                }
            }

            // Custom-scheme callbacks never load. showQuoting is read by a case-sensitive
            // "showQuoting=True" match, and on success the view then navigates to the account
            // list.
            if (request.StartsWith("ipfsweb://loginSuccess"))
            {
                webView.onLoginSuccess(request, request.Contains("showQuoting=True"));
                webView.goToURL(getAccountListUrl(this.menuVersion));
                return false;
            }
            if (request.StartsWith ("ipfsweb://loginFailed"))
            {
                webView.onLoginFailed (request);
                return false;
            }
            if (request.StartsWith ("ipfsweb://loggedOut"))
            {
                webView.onLoggedOut (request);
                return false;
            }

            // Anything not matched above, including other sites, loads normally.
            return true;
        }
    }
}
