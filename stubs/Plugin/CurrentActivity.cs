// Replacement of Plugin.CurrentActivity, which NuGet does not serve here: holds the activity the app sets.
using Android.App;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; set; }
    }
}
