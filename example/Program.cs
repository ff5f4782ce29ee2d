/*
 * Runs the SDK's Android services once: it makes a new Activity the current one, prints the device
 * model, platform codename and screen size, shows a toast, then opens an OK/Cancel alert, clicks
 * its positive button from this thread and prints the awaited answer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Dordenor.Sdk.Lib.Droid.Services.Implementations;
using Plugin.CurrentActivity;

namespace Example
{
    /// <summary>Plays the app on the stand-in device: sets its activity, then uses a few services.</summary>
    public static class Program
    {
        public static async Task Main()
        {
            var activity = new Activity();
            CrossCurrentActivity.Current.Activity = activity;

            var deviceInfo = new DroidDeviceInfo();
            deviceInfo.Initialize();
            var screen = new DroidScreenDimensionsService();
            Console.WriteLine($"Model: {deviceInfo.Model}");
            Console.WriteLine($"Platform: {new DroidDevicePlatform().PlatformCodename}");
            Console.WriteLine($"Screen: {screen.GetScreenWidthDIu()} x {screen.GetScreenHeightDIu()} dp");

            new DroidToastService().ShowToast("Hello from the SDK");

            Task<bool> answer = new DroidAlertService().DisplayAlertAsync("Continue?", "Tap OK to go on.", "OK", "Cancel");

            // The user taps OK once the main thread has shown the dialog.
            using (var shown = new ManualResetEventSlim())
            {
                // The main looper runs posted actions one at a time in order, so once this Set
                // runs, every action queued before it has also run.
                new Handler(Looper.MainLooper).Post(shown.Set);
                shown.Wait();
            }

            // Throws if no fragment is tagged "dialog" or if its dialog is not an AlertDialog.
            var dialog = (AlertDialog)((DialogFragment)activity.FragmentManager.FindFragmentByTag("dialog")).Dialog;
            dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            Console.WriteLine($"Answer: {await answer}");
        }
    }
}
