// Stand-in of the Android device: Android.Content, Android.Content.Res and Android.Util. Not the real bindings.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        private static readonly ConcurrentDictionary<string, Intent> StickyIntents = new ConcurrentDictionary<string, Intent>();

        public Resources Resources => Resources.System;
        public ClassLoader ClassLoader { get; } = new ClassLoader();

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService: return new ActivityManager();
                case InputMethodService: return InputMethodManager.Device;
                case WindowService: return new WindowManager();
                default: return null;
            }
        }

        /// <summary>Returns the last sticky intent of the filter's action, or null.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => StickyIntents.GetValueOrDefault(filter.Action);

        /// <summary>
        /// Keeps only the latest intent for each action and calls no receiver, unlike Android,
        /// which delivers the broadcast to registered receivers.
        /// </summary>
        public void SendStickyBroadcast(Intent intent) => StickyIntents[intent.Action] = intent;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";

        private readonly Dictionary<string, int> extras = new Dictionary<string, int>();

        public Intent(string action) => Action = action;

        public string Action { get; }

        public Intent PutExtra(string name, int value)
        {
            extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => extras.GetValueOrDefault(name, defaultValue);
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly string Action;

        public IntentFilter(string action) => Action = action;
    }

    public interface IDialogInterface
    {
        void Cancel();

        void Dismiss();
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// Defaults to 1080 by 1920 pixels at density 3, which is 360 by 640 dp, where Android
        /// reports the actual display.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
    }
}
