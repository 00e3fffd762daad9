/*
 * Unit-tests `URLController` and `ServerController` without a device. Calls go straight to
 * `shouldStartLoad`, and `Host` records each callback as a string, in order. The return value
 * tells whether the browser should go on loading. `URLController.Instance` is one shared object
 * whose flags and menu carry over between tests, and the app tests use it too. For that reason the
 * assembly attribute runs every test in the assembly one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IPFS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    // Records what shouldStartLoad asks of the browser host.
    internal class Host : IWebView
    {
        /// <summary>
        /// Holds one entry per callback, such as `"success True"`, `"go &lt;url&gt;"` or `"Title:
        /// message"`.
        /// </summary>
        public List<string> Calls = new List<string>();
        /// <summary>
        /// Keep the last dialog's OK callback and its other button callbacks so a test can press
        /// them later.
        /// </summary>
        public Action Ok;
        public Action[] Actions;
        public void logInfo(string msg) { }
        public void logWarning(string msg) { }
        public void logError(string msg) { }
        public void logDebug(string msg) { }
        public void onLoginSuccess(string url, bool showQuoting) => Calls.Add("success " + showQuoting);
        public void onLoginFailed(string url) => Calls.Add("failed");
        public void onLoggedOut(string url) => Calls.Add("out");
        public void messageBox(string title, string msg, string okTitle, Action ok, string[] buttons, Action[] actions)
        {
            Calls.Add(title + ": " + msg);
            Ok = ok;
            Actions = actions;
        }
        public void setTitle(string title) => Calls.Add("title " + title);
        public void goToURL(string url) => Calls.Add("go " + url);
    }

    const string Base = "https://www.premiumportal.example/";
    readonly URLController urls = URLController.Instance;
    readonly Host host = new Host();

    bool Load(string url) => urls.shouldStartLoad(url, host);

    [Fact]
    public void AddressesCarryTheVersion()
    {
        Assert.Equal(Base + "mobile/DeviceSettings.aspx?native=true&appVersion=2.1", urls.getDeviceRegistrationPath("2.1"));
        Assert.Equal(Base + "mobile/private/AccountList.aspx?native=true&appVersion=2.1", urls.getAccountListUrl("2.1"));
        // The flag sends only the next home address to the notifications page; as the two calls
        // show, the call after it gets the default page again.
        urls.showNotification = true;
        Assert.Equal(Base + "mobile/private/newnotifications.aspx?native=true&appVersion=2.1", urls.getHomeUrl("2.1"));
        Assert.Equal(Base + "mobile/default.aspx?native=true&appVersion=2.1", urls.getHomeUrl("2.1"));
    }

    [Fact]
    public void MenuLeavesOutQuotesWithoutQuoting()
    {
        var menu = urls.getMenu("2.1");
        Assert.Equal(new[] { "Account Status", "View Quotes", "Message Center", "Alert Notification Settings" }, menu.Select(m => m.title));
        Assert.All(menu, m => Assert.EndsWith("?native=true&appVersion=2.1", m.url));
        // Without quoting the menu keeps navs 1, 3 and 4, so the quotes entry is the one dropped
        // and the others keep their numbers.
        Assert.Equal(new[] { 1, 3, 4 }, urls.getMenu("2.1", false).Select(m => m.nav));
    }

    [Fact]
    public void ErrorPageBecomesADialog()
    {
        // Both `+` and `%20` decode to spaces; the page itself is not loaded, because it becomes a
        // dialog titled Error.
        Assert.False(Load(Base + "Error.aspx?Err=Bad+login%20try"));
        Assert.Equal(new[] { "Error: Bad login try" }, host.Calls);
    }

    [Fact]
    public void PagesSetTheirTitles()
    {
        urls.getMenu("2.1");
        Assert.True(Load(urls.getNotificationPath("2.1")));
        // A page carrying `logout=true` reports the logout first, then still sets its title, and
        // loading goes on.
        Assert.True(Load(Base + "mobile/private/MESSAGE.aspx?logout=true"));
        Assert.True(Load(urls.getHomeUrl("2.1")));
        Assert.Equal(new[] { "title IPFS Connect Notifications", "out", "title Message Center", "title Home" }, host.Calls);
    }

    [Fact]
    public void ViewQuotesAsksFirst()
    {
        var quotes = urls.getMenu("2.1")[1].url;
        Assert.False(Load(quotes));
        // Pressing the first other button does not record a call, and the next load asks again.
        host.Actions[0]();
        Assert.False(Load(quotes));
        host.Ok();
        Assert.True(Load(quotes));
        // Skips the two dialog records. OK navigates through `goToURL`, and only the load after
        // that returns true and sets the title.
        Assert.Equal(new[] { "go " + quotes, "title View Quotes" }, host.Calls.Skip(2));
    }

    [Fact]
    public void AppLinksReportToTheApp()
    {
        urls.getMenu("2.1");
        Assert.False(Load("ipfsweb://loginSuccess?showQuoting=True"));
        // Without `showQuoting` the login is reported as false, and each success is followed by
        // navigation to the account list.
        Assert.False(Load("ipfsweb://loginSuccess"));
        Assert.False(Load("ipfsweb://loginFailed"));
        Assert.False(Load("ipfsweb://loggedOut"));
        // A plain login page loads without recording any call.
        Assert.True(Load(Base + "mobile/login.aspx"));
        var accounts = "go " + urls.getAccountListUrl("2.1");
        Assert.Equal(new[] { "success True", accounts, "success False", accounts, "failed", "out" }, host.Calls);
    }

    [Fact]
    public void DeviceInfoCarriesTheFields()
    {
        var device = new ServerController { deviceToken = "t", deviceType = "A", deviceManufacture = "m", deviceOSVersion = "19", deviceCarrier = "c", appVersion = "2.1" };
        // The prefix passed in starts the query string, and both formats list the fields in the
        // same order.
        Assert.Equal("?deviceToken=t&deviceType=A&deviceManufacture=m&deviceOSVersion=19&deviceCarrier=c&appVersion=2.1", device.getDeviceInfoQueryString("?"));
        Assert.Equal("{'deviceToken'='t','deviceType'='A','deviceManufacture'='m','deviceOSVersion'='19','deviceCarrier'='c','appVersion'='2.1'}", device.getDeviceInfoJSON());
        Assert.Same(MessageController.Instance, MessageController.Instance);
    }
}
