/*
 * Drives the whole app through the `Device` object and checks the screen each time: the page
 * address, the caption, the dialogs, the menu and the orientation. Each test launches
 * `MainActivity`, then acts as a user would: following links, pressing keys and buttons, going
 * offline, stopping and resuming, or tapping a push notification. It also reads the shared
 * `URLController` and `ServerController` singletons. State on those singletons outlives a test, so
 * the constructor resets the device and a test sets any singleton field it depends on before
 * launching.
 */
using System.Linq;
using Android;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using GcmClient = Gcm.Client.GcmClient;
using IPFS;
using IPFS.Android;
using Xunit;

// The app as the stand-in Android runs it, on a new device each test.
public class AppTests
{
    const string Portal = "https://www.premiumportal.example/";

    public AppTests()
    {
        Device.Reset();
        // No test's first request repeats the last one of the test before.
        URLController.Instance.shouldStartLoad("about:blank", new CoreTests.Host());
    }

    /// <summary>
    /// With no uri the app starts normally; with a uri it opens from that link, which is how
    /// `OpenLinkShowsNotifications` starts.
    /// </summary>
    static void Launch(string uri = null) => Device.Launch(typeof(MainActivity).Assembly, uri);
    static T Find<T>(int id) where T : View => Device.Current.FindViewById<T>(id);
    static string Caption => Find<TextView>(Resource.Id.webViewCaption).Text;
    static string Url => Find<WebView>(Resource.Id.webView).Url;
    /// <summary>
    /// Looks through everything currently shown; views that are not a `TextView` give null and
    /// never match.
    /// </summary>
    static bool Shown(string text) => Device.Shown().Any(s => (s.View as TextView)?.Text == text);

    [Fact]
    public void StartOnlineOpensHome()
    {
        // A large screen must make the app request landscape, which is checked below.
        Device.ScreenSize = ScreenLayout.SizeLarge;
        Launch();
        Assert.Equal(Portal + "mobile/default.aspx?native=true&appVersion=1.0", Url);
        Assert.Equal("Home", Caption);
        Assert.Equal(ScreenOrientation.Landscape, Device.Current.RequestedOrientation);
        Assert.Equal("Stand-in Mobile", ServerController.Instance.deviceCarrier);
        Assert.Null(Device.Dialog);
    }

    [Fact]
    public void StartOfflineWaitsForTheNetwork()
    {
        Device.Online = false;
        Launch();
        // Offline at launch, the app shows this dialog and loads nothing, even after OK, until the
        // network returns.
        Assert.Equal(URLController.NetworkNotAvailable, Device.Dialog.Message);
        Device.Press("OK");
        Assert.Null(Url);
        // Coming back online loads the home page without a relaunch.
        Device.Network(true);
        Assert.Equal("Home", Caption);
        // Sent to the background offline, the app loads the home page on resume when the network
        // came back while it was stopped, or when it comes back after.
        foreach (var whileStopped in new[] { true, false }) {
            Device.Stop();
            Device.Online = false;
            Launch();
            Device.Home();
            Device.Network(whileStopped);
            Device.Resume();
            if (!whileStopped) {
                Device.Network(true);
            }
            Assert.Equal("Home", Caption);
        }
    }

    [Fact]
    public void LoginFillsTheMenuAndLogoutHidesIt()
    {
        Launch();
        // Before login the Menu key is not handled and returns false; after login it returns true.
        Assert.False(Device.Key(Keycode.Menu));
        Device.Link("ipfsweb://loginSuccess?showQuoting=False");
        Assert.Equal(URLController.Instance.getAccountListUrl("1.0"), Url);
        Device.Tap("MenuButton");
        // The first login passes `showQuoting=False`, so the quotes entry is missing; the second
        // login with `True` rebuilds the menu with it.
        Assert.False(Shown("View Quotes"));
        Assert.True(Shown("Alert Notification Settings"));
        Device.Link("ipfsweb://loginSuccess?showQuoting=True");
        Assert.True(Shown("View Quotes"));
        // With quoting on, the menu has four entries; the count expects two children per entry
        // plus two more, ten in all.
        Assert.Equal(2 + 2 * 4, Find<LinearLayout>(Resource.Id.FlyOutMenu).ChildCount);
        Device.Link(Portal + "mobile/default.aspx?logout=true");
        // The logout address hides the menu button with `Invisible`, not `Gone`.
        Assert.Equal(ViewStates.Invisible, Find<View>(Resource.Id.MenuButton).Visibility);
    }

    [Fact]
    public void MenuOpensPagesAndQuotesAskFirst()
    {
        Launch();
        Device.Link("ipfsweb://loginSuccess?showQuoting=True");
        Assert.True(Device.Key(Keycode.Menu));
        Device.Tap("Message Center");
        // Choosing an entry closes the flyout before the page opens.
        Assert.False(Find<FlyOutContainer>(Resource.Id.FlyOutContainer).AnimatedOpened);
        Assert.Equal("Message Center", Caption);
        Device.Tap("MenuButton");
        Device.Tap("View Quotes");
        // View Quotes does not load until OK is pressed in this two-button dialog.
        Assert.Equal(new[] { "OK", "Cancel" }, Device.Dialog.Buttons);
        Device.Press("OK");
        Assert.Equal("View Quotes", Caption);
        Assert.Equal(Portal + "private/quoting/existingquotelist.aspx?native=true&appVersion=1.0", Url);
    }

    [Fact]
    public void LoginFailedAndBackKeyGoBack()
    {
        Launch();
        var home = Url;
        Device.Link(Portal + "mobile/login.aspx");
        // A failed login sends the browser back to the page saved in `home`.
        Device.Link("ipfsweb://loginFailed");
        Assert.Equal(home, Url);
        Device.Link(Portal + "mobile/forgot.aspx");
        Assert.True(Device.Key(Keycode.Back));
        Assert.Equal(home, Url);
        // The second Back is not handled, so Back never returns to the login page visited earlier.
        Assert.False(Device.Key(Keycode.Back));
    }

    [Fact]
    public void ErrorPageShowsADialog()
    {
        Launch();
        Device.Link(Portal + "Error.aspx?Err=Session+expired");
        // The `Err` value is shown with its plus sign decoded to a space.
        Assert.Equal(("Error", "Session expired"), (Device.Dialog.Title, Device.Dialog.Message));
        Device.Press("OK");
        Assert.Null(Device.Dialog);
    }

    [Fact]
    public void OpenLinkShowsNotifications()
    {
        Launch("ipfs://open");
        Assert.Equal("IPFS Connect Notifications", Caption);
        Device.Link(URLController.Instance.getHomeUrl("1.0"));
        // The link arrives again while the app runs on another page and still switches to
        // notifications.
        Device.Start(Device.ViewIntent("ipfs://open"));
        Assert.Equal("IPFS Connect Notifications", Caption);
        Assert.Equal(URLController.Instance.getNotificationPath("1.0"), Url);
    }

    [Fact]
    public void StartRegistersForPushOnce()
    {
        Launch();
        var id = GcmClient.GetRegistrationId(Device.Current);
        // Launching hands the push registration id to the server controller as its device token.
        Assert.Equal(id, ServerController.Instance.deviceToken);
        Device.Stop();
        Launch();
        // A second launch keeps the same registration id.
        Assert.Equal(id, GcmClient.GetRegistrationId(Device.Current));
    }

    [Fact]
    public void GenericBrandSkipsPushAndCarrier()
    {
        Build.Brand = "generic";
        // `ServerController.Instance` is shared across tests, so the carrier is cleared first; an
        // empty carrier after launch then shows that the launch left it unset.
        ServerController.Instance.deviceCarrier = "";
        Launch();
        Assert.Equal("", GcmClient.GetRegistrationId(Device.Current));
        Assert.Equal("", ServerController.Instance.deviceCarrier);
    }

    [Fact]
    public void PushMessageOpensNotifications()
    {
        Launch();
        // The token is cleared so that the login below must set it again from the registration id.
        ServerController.Instance.deviceToken = "";
        Device.Link("ipfsweb://loginSuccess?showQuoting=True");
        Assert.Equal(GcmClient.GetRegistrationId(Device.Current), ServerController.Instance.deviceToken);
        Device.Push();
        Device.TapNotification();
        Assert.Equal("IPFS Connect Notifications", Caption);
        Assert.Equal(URLController.Instance.getNotificationPath("1.0"), Url);
    }
}
