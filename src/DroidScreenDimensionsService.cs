/*
 * Reports the screen size in pixels and in density-independent units, normalized by idiom. On
 * phones the height is the longer side and the width the shorter; on other idioms the height is
 * the shorter side and the width the longer, whatever the current orientation. Values come from
 * the application's display metrics on each call. GetScreenWidthPx is the exception and returns
 * the raw current width.
 */
using Android.App;
using Dordenor.Sdk.Abstractions.Services;
using Plugin.DeviceInfo;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidScreenDimensionsService : IScreenDimensionsService
    {
        public double GetScreenHeightDIu()
        {
            double height;
            double screenHeightPx = Application.Context.Resources.DisplayMetrics.HeightPixels;
            double screenWidthPx = Application.Context.Resources.DisplayMetrics.WidthPixels;

            // A phone in landscape at 1920 x 1080 px and density 3 reports a height of 1920 / 3 =
            // 640 and a width of 1080 / 3 = 360.
            if (CrossDeviceInfo.Current.Idiom == Plugin.DeviceInfo.Abstractions.Idiom.Phone)
            {
                if (screenHeightPx < screenWidthPx)
                {
                    height = screenWidthPx / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    height = screenHeightPx / Application.Context.Resources.DisplayMetrics.Density;
                }
            }
            else
            {
                // Another idiom in portrait, 1600 px wide by 2560 px high at density 2, gives a
                // height of 1600 / 2 = 800; a square screen takes the height branch on either
                // idiom.
                if (screenHeightPx > screenWidthPx)
                {
                    height = screenWidthPx / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    height = screenHeightPx / Application.Context.Resources.DisplayMetrics.Density;
                }
            }

            return height;
        }

        public double GetScreenWidthDIu()
        {
            double width;
            double screenHeightPx = Application.Context.Resources.DisplayMetrics.HeightPixels;
            double screenWidthPx = Application.Context.Resources.DisplayMetrics.WidthPixels;

            if (CrossDeviceInfo.Current.Idiom == Plugin.DeviceInfo.Abstractions.Idiom.Phone)
            {
                if (screenHeightPx < screenWidthPx)
                {
                    width = screenHeightPx / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    width = screenWidthPx / Application.Context.Resources.DisplayMetrics.Density;
                }
            }
            else
            {
                if (screenHeightPx > screenWidthPx)
                {
                    width = screenHeightPx / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    width = screenWidthPx / Application.Context.Resources.DisplayMetrics.Density;
                }
            }

            return width;
        }

        public double GetScreenHeightPx()
        {
            // The same normalization without dividing by density; the int pixel count is widened
            // to double on return.
            var screenHeightPx = Application.Context.Resources.DisplayMetrics.HeightPixels;
            var screenWidthPx = Application.Context.Resources.DisplayMetrics.WidthPixels;

            if (CrossDeviceInfo.Current.Idiom == Plugin.DeviceInfo.Abstractions.Idiom.Phone)
            {
                if (screenHeightPx < screenWidthPx)
                {
                    screenHeightPx = screenWidthPx;
                }
            }
            else
            {
                if (screenHeightPx > screenWidthPx)
                {
                    screenHeightPx = screenWidthPx;
                }
            }

            return screenHeightPx;
        }

        public double GetScreenWidthPx()
        {
            // Unlike the methods above, this returns the current width as it is, so it swaps with
            // orientation.
            return Application.Context.Resources.DisplayMetrics.WidthPixels;
        }
    }

}
