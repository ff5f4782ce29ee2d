/*
 * Android display helpers: converts dp to pixels for a context, gives the display size as a Point,
 * and gives the status bar height.
 */
using Android.Content;
using Android.Graphics;

namespace Dordenor.Sdk.Lib.Droid.Services.Interfaces
{
    public interface IMetricsService
    {
        int DpToPx(int dp, Context ctx);

        Point GetDisplaySize(Context context);

        double GetStatusBarHeightInPixels();

        double GetStatusBarHeightInDp();
    }
}
