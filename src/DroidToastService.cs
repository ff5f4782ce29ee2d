/*
 * Shows messages through one Toast, made at construction with the application context and reused
 * for every call, so each call resets the duration and text and shows the same toast again.
 */
using System;
using Android.App;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using ToastLength = Dordenor.Sdk.Abstractions.Data.ToastLength;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidToastService : IToastService
    {
        private readonly Toast toast;

        public DroidToastService()
        {
            this.toast = Toast.MakeText(Application.Context, "", Android.Widget.ToastLength.Short);
        }

        public void ShowToast(string message)
        {
            // The single-argument form always uses the short duration.
            this.toast.Duration = Android.Widget.ToastLength.Short;
            this.toast.SetText(message);
            this.toast.Show();
        }

        public void ShowToast(string message, ToastLength toastLength)
        {
            switch (toastLength)
            {
                case ToastLength.Short:
                    this.toast.Duration = Android.Widget.ToastLength.Short;
                    break;

                case ToastLength.Long:
                    this.toast.Duration = Android.Widget.ToastLength.Long;
                    break;

                default:
                    // An unknown length throws before the duration or text is changed, leaving the
                    // toast as it was.
                    throw new ArgumentException("ERROR: Incorrect toast length");
            }

            this.toast.SetText(message);
            this.toast.Show();
        }
    }
}
