/*
 * Converts between dp and pixels and reads display and status bar sizes; the display size is
 * cached in a field after the first call.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Dordenor.Sdk.Lib.Droid.Services.Interfaces;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidMetricsService : IMetricsService
    {
        private Point displaySize;

        public int DpToPx(int dp, Context ctx)
        {
            float density = ctx.Resources.DisplayMetrics.Density;
            // Rounded to nearest: 10 dp at density 2.625 gives 26.25, returned as 26.
            return (int)System.Math.Round(dp * density);
        }

        public Point GetDisplaySize(Context context)
        {
            // Computed once, for the first context passed; later calls, other contexts and
            // rotations all get the same Point instance back.
            if (displaySize == null)
            {
                Display display = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay;
                Point size = new Point();

                display.GetSize(size);

                displaySize = new Point(size.X, size.Y);
            }

            return displaySize;
        }

        public double GetStatusBarHeightInPixels()
        {
            Android.App.Activity currentActivity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            using (Rect windowVisibleDisplayFrameRect = new Rect())
            {
                currentActivity.Window.DecorView.GetWindowVisibleDisplayFrame(windowVisibleDisplayFrameRect);
                // The top of the visible frame is taken as the status bar height; this needs a
                // current activity.
                return windowVisibleDisplayFrameRect.Top;
            }
        }

        public double GetStatusBarHeightInDp()
        {
            return GetStatusBarHeightInPixels() / Resources.System.DisplayMetrics.Density;
        }
    }
}
