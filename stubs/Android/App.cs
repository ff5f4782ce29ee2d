// Stand-in of the Android device: Android.App (activities, fragments, dialogs). Not the real bindings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Activity()
        {
            Window = new Window(this);
            FragmentManager = new FragmentManager(this);
        }

        public Window Window { get; }
        public FragmentManager FragmentManager { get; }
        public View CurrentFocus { get; internal set; }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                new Handler(Looper.MainLooper).Post(action);
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Activity Activity;
        internal readonly Dictionary<string, Fragment> Fragments = new Dictionary<string, Fragment>();

        internal FragmentManager(Activity activity) => Activity = activity;

        /// <summary>Stand-in setting: true once the activity has saved its state.</summary>
        public bool IsStateSaved { get; set; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => Fragments.GetValueOrDefault(tag);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        internal readonly FragmentManager Manager;

        internal FragmentTransaction(FragmentManager manager) => Manager = manager;

        public bool IsAddToBackStackAllowed => true;

        /// <summary>
        /// Records nothing, unlike Android, where a committed transaction goes on the back stack so
        /// Back can undo it.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
        public Bundle Arguments { get; set; }
    }

    public class DialogFragment : Fragment
    {
        private FragmentTransaction transaction;
        private string tag;

        public Dialog Dialog { get; private set; }

        /// <summary>Adds the fragment under the tag, then creates and shows its dialog; throws once the state is saved.</summary>
        public void Show(FragmentTransaction transaction, string tag)
        {
            if (transaction.Manager.IsStateSaved)
                throw new Java.Lang.IllegalStateException();
            (this.transaction, this.tag) = (transaction, tag);
            transaction.Manager.Fragments[tag] = this;
            Activity = transaction.Manager.Activity;
            // Creates and shows the dialog at once on the calling thread and passes Arguments as
            // savedInstanceState. On Android, the commit runs later on the main thread and
            // OnCreateDialog first gets null.
            Dialog = OnCreateDialog(Arguments);
            Dialog.Fragment = this;
            Dialog.Show();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public void DismissAllowingStateLoss()
        {
            Dialog?.Dismiss();
            transaction?.Manager.Fragments.Remove(tag);
        }
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal DialogFragment Fragment;

        public Dialog(Context context) => Context = context;

        public Context Context { get; }
        public bool IsShowing { get; private set; }

        public void Show() => IsShowing = true;

        public void Dismiss() => IsShowing = false;

        public void Cancel()
        {
            Dismiss();
            Fragment?.OnCancel(this);
        }
    }

    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();

        private AlertDialog(Context context) : base(context)
        {
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public View View { get; private set; }

        /// <summary>The button of that DialogButtonType, or null when none was set.</summary>
        public Button GetButton(int whichButton) => buttons.GetValueOrDefault(whichButton);

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog;

            public Builder(Context context) => dialog = new AlertDialog(context);

            public Builder SetTitle(string title) => With(() => dialog.Title = title);

            public Builder SetMessage(string message) => With(() => dialog.Message = message);

            public Builder SetView(View view) => With(() => dialog.View = view);

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            /// <summary>
            /// Returns the one dialog the setters filled, so a second Create gives that same
            /// object, unlike Android, which builds a new dialog each time.
            /// </summary>
            public AlertDialog Create() => dialog;

            private Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) => With(() =>
                dialog.buttons[(int)which] = new Button(dialog.Context)
                {
                    Text = text,
                    Click = () =>
                    {
                        handler?.Invoke(dialog, new DialogClickEventArgs((int)which));
                        dialog.Dismiss();
                    }
                });

            private Builder With(Action set)
            {
                set();
                return this;
            }
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>Reads this machine's /proc/meminfo.</summary>
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // Fills only TotalMem and AvailMem, from the host's kB figures times 1024; Android
            // also sets Threshold and LowMemory.
            var kiloBytes = File.ReadLines("/proc/meminfo").Select(line => line.Split(':'))
                .ToDictionary(parts => parts[0], parts => long.Parse(parts[1].Trim().Split(' ')[0]));
            outInfo.TotalMem = kiloBytes["MemTotal"] * 1024;
            outInfo.AvailMem = kiloBytes["MemAvailable"] * 1024;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
            public long AvailMem { get; set; }
        }
    }
}
