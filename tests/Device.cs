using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Plugin.CurrentActivity;
using Xunit;

// The stand-in device is one global device.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dordenor.Sdk.Lib.Droid.Tests
{
    /// <summary>Plays the app and the user on the stand-in device.</summary>
    internal static class Device
    {
        public static Activity NewActivity()
        {
            var activity = new Activity();
            CrossCurrentActivity.Current.Activity = activity;
            return activity;
        }

        public static void SetDisplay(int widthPixels, int heightPixels, float density)
        {
            Resources.System.DisplayMetrics.WidthPixels = widthPixels;
            Resources.System.DisplayMetrics.HeightPixels = heightPixels;
            Resources.System.DisplayMetrics.Density = density;
        }

        /// <summary>Waits until the main thread has run everything posted to it so far.</summary>
        public static void RunMainThread()
        {
            using (var done = new ManualResetEventSlim())
            {
                new Handler(Looper.MainLooper).Post(done.Set);
                done.Wait();
            }
        }

        public static AlertDialog ShownDialog(Activity activity)
        {
            RunMainThread();
            return (AlertDialog)((DialogFragment)activity.FragmentManager.FindFragmentByTag("dialog")).Dialog;
        }
    }
}
