/*
 * Reads the status bar height from the current activity's visible frame and hides or shows the bar
 * by toggling the Fullscreen window flag on the main thread through the injected thread service.
 * Without a current activity the height is 0 and the toggles do nothing. The activity is captured
 * before the change is queued, so the change applies to it even if another activity becomes
 * current first.
 */
using System;
using Android.Content.Res;
using Android.Views;
using Dordenor.Sdk.Abstractions.Services;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidStatusBarService : IStatusBarService
    {
        private readonly IThreadService threadService;

        public DroidStatusBarService(IThreadService threadService)
        {
            this.threadService = threadService;
        }

        public double GetStatusBarHeightInDIu()
        {
            // Divides by the system display density; with no activity this is 0 / density = 0.
            return GetStatusBarHeightInPixels() / Resources.System.DisplayMetrics.Density;
        }

        public double GetStatusBarHeightInPixels()
        {
            Android.App.Activity currentActivity = CrossCurrentActivity.Current.Activity;
            if (currentActivity == null)
            {
                return 0;
            }

            using (Android.Graphics.Rect windowVisibleDisplayFrameRect = new Android.Graphics.Rect())
            {
                currentActivity.Window.DecorView.GetWindowVisibleDisplayFrame(windowVisibleDisplayFrameRect);
                return windowVisibleDisplayFrameRect.Top;
            }
        }

        public void HideStatusBar()
        {
            Android.App.Activity currentActivity = CrossCurrentActivity.Current.Activity;
            if (currentActivity == null)
            {
                return;
            }

            threadService.BeginInvokeOnMainThread(() =>
            {
                // The attributes are read, changed and assigned back; the assignment is what
                // applies the flag to the window.
                var attributes = currentActivity.Window.Attributes;
                attributes.Flags |= WindowManagerFlags.Fullscreen;
                currentActivity.Window.Attributes = attributes;
            });
        }

        public void ShowStatusBar()
        {
            Android.App.Activity currentActivity = CrossCurrentActivity.Current.Activity;
            if (currentActivity == null)
            {
                return;
            }

            threadService.BeginInvokeOnMainThread(() =>
            {
                var attributes = currentActivity.Window.Attributes;
                // Clears only the Fullscreen bit and leaves the other flags as they are.
                attributes.Flags &= ~WindowManagerFlags.Fullscreen;
                currentActivity.Window.Attributes = attributes;
            });
        }
    }
}
