// Stand-in for Android (Android.Views, Android.Widget, Android.Webkit): views keep what is set on
// them; nothing is drawn and no page is fetched. Only the members that the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Views
{
    public class View
    {
        readonly Dictionary<int, object> tags = new();
        public View(Context context, IAttributeSet attrs = null) { Context = context; }
        public Context Context { get; }
        /// <summary>
        /// Starts at 0 in this stub, unlike Android, where a view without an id has -1 (NO_ID).
        /// </summary>
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public float TranslationX { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int MinimumWidth { get; private set; }
        public int MinimumHeight { get; private set; }
        public int[] Padding { get; private set; } = new int[4];
        public Color BackgroundColor { get; private set; }
        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public void SetTag(int key, object tag) => tags[key] = tag;
        public object GetTag(int key) => tags.GetValueOrDefault(key);
        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
        public void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };
        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        public View FindViewById(int id) =>
            Id == id ? this : (this as ViewGroup)?.Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new();
        public ViewGroup(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public int ChildCount => Children.Count;
        public void AddView(View child) => Children.Add(child);
        public void RemoveViews(int start, int count) => Children.RemoveRange(start, count);

        public class LayoutParams
        {
            public const int MatchParent = -1, WrapContent = -2;
            public int Width, Height;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum Keycode { Back = 4, Menu = 82 }

    public class KeyEvent { }

    [Flags]
    public enum GravityFlags { Left = 3 }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    class WindowManager : IWindowManager
    {
        public Display DefaultDisplay => new Display();
    }

    public class Display
    {
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.Density = Device.Density;
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public string Text { get; set; }
        public GravityFlags Gravity { get; set; }
        public Color TextColor { get; private set; }
        public void SetTextColor(Color color) => TextColor = color;
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }

    public enum Orientation { Horizontal, Vertical }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
    }
}

namespace Android.Webkit
{
    // Keeps the history of the pages opened; the client hears of each one.
    public class WebView : View
    {
        const string Script = "javascript:document.location=\"";
        readonly List<string> history = new();
        int index = -1;
        WebViewClient client = new WebViewClient();
        public WebView(Context context, IAttributeSet attrs = null) : base(context, attrs) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url => index < 0 ? null : history[index];
        public void SetWebViewClient(WebViewClient client) => this.client = client;

        // A script that sets document.location is the page navigating there.
        public void LoadUrl(string url)
        {
            if (url.StartsWith(Script)) {
                Navigate(url.Substring(Script.Length, url.Length - Script.Length - 1));
            } else {
                history.RemoveRange(index + 1, history.Count - index - 1);
                history.Add(url);
                Show(index + 1);
            }
        }

        // The page goes to url unless the client takes it.
        internal void Navigate(string url)
        {
            if (!client.ShouldOverrideUrlLoading(this, url)) {
                LoadUrl(url);
            }
        }

        public bool CanGoBack() => index > 0;

        public void GoBack()
        {
            if (CanGoBack()) {
                Show(index - 1);
            }
        }

        void Show(int page)
        {
            index = page;
            // Both callbacks run at once, synchronously, and DoUpdateVisitedHistory and
            // OnLoadResource are never called, unlike Android, where page events arrive later as
            // the page loads and history updates and resource loads are reported too.
            client.OnPageStarted(this, Url, null);
            client.OnPageFinished(this, Url);
        }
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void DoUpdateVisitedHistory(WebView view, string url, bool isReload) { }
        public virtual void OnLoadResource(WebView view, string url) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class CookieManager
    {
        public static CookieManager Instance { get; } = new CookieManager();
        /// <summary>
        /// Empty body: the setting is ignored, unlike Android, where it turns cookie acceptance for
        /// web views on or off.
        /// </summary>
        public void SetAcceptCookie(bool accept) { }
    }
}
