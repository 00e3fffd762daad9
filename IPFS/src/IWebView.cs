/*
 * Callback surface that the URL logic drives: leveled logging, login, login-failure and logout
 * notices, a message box whose buttons run supplied actions, title changes and navigation.
 */
using System;

namespace IPFS
{
    public interface IWebView
    {
        void logInfo(string msg);
        void logWarning(string msg);
        void logError(string msg);
        void logDebug(string msg);

        void onLoginSuccess (string url, bool showQuoting);

        void onLoginFailed(string url);

        void onLoggedOut(string url);

        void messageBox(string title, string msg, string okTitle, Action ok, string[] buttons, Action[] actions);

        void setTitle(string title);

        void goToURL(string url);
    }
}
