/*
 * Detects whether the caller runs on the main looper and queues actions to it through one lazily
 * created Handler bound to the main looper.
 */
using System;
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidThreadService : IThreadService
    {
        private Handler handler;

        public bool IsOnMainThread
        {
            get
            {
                var looper = Looper.MyLooper();

                // Threads without a looper get null here and count as not main.
                return looper != null && looper == Looper.MainLooper;
            }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            if (this.handler == null || this.handler.Looper != Looper.MainLooper)
            {
                this.handler = new Handler(Looper.MainLooper);
            }

            this.handler.Post(action);
        }
    }
}
