using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace IPFS.Android {
	/// <summary>
	/// Holds FlyOutMenu under FlyOutContent. Opening slides the content aside by the menu's width
	/// to show the menu; closing slides it back and hides the menu.
	/// </summary>
	public class FlyOutContainer : FrameLayout {
		// The menu's width in dp, as in MainLayout.
		const int MenuWidth = 250;
		bool opened;

		public FlyOutContainer (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public bool AnimatedOpened {
			get { return opened; }
			set {
				opened = value;
				FindViewById (Resource.Id.FlyOutMenu).Visibility = opened ? ViewStates.Visible : ViewStates.Invisible;
				FindViewById (Resource.Id.FlyOutContent).TranslationX = opened ? Context.ToPixels (MenuWidth) : 0;
			}
		}
	}
}
