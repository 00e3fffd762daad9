/*
 * Converts a density-independent value to pixels: reads the display density through the window
 * manager into one shared metrics object, then rounds dp times density to the nearest integer.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace IPFS.Android
{
    static class DensityExtensions
    {
        static readonly DisplayMetrics displayMetrics = new DisplayMetrics();

        public static int ToPixels(this Context ctx, int dp)
        {
            var wm = ctx.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            wm.DefaultDisplay.GetMetrics(displayMetrics);

            var scale = displayMetrics.Density;

            return (int) (dp * scale + 0.5f);
        }
    }
}
