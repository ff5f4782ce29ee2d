// Stand-in of the Android device: Android.Views and Android.Views.InputMethods (views, window, soft keyboard). Not the real bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Views
{
    [Register("android/view/View")]
    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        /// <summary>
        /// Ids start at 0 here, whereas Android starts views at View.NO_ID (-1), so FindViewById(0)
        /// can match a view that was never given an id.
        /// </summary>
        public int Id { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }

        private Window Window => (Context as Activity)?.Window;

        public View RootView => Window?.DecorView ?? this;
        /// <summary>
        /// Without an activity window, each call makes a new observer, so handlers added to it
        /// never run; Android keeps one observer per detached view.
        /// </summary>
        public ViewTreeObserver ViewTreeObserver => Window?.Observer ?? new ViewTreeObserver();
        public IBinder WindowToken => Window?.Token;

        /// <summary>The decor view fills the display.</summary>
        public int Height => this == Window?.DecorView ? Resources.System.DisplayMetrics.HeightPixels : 0;

        /// <summary>Below the status bar (unless Fullscreen) and above a keyboard shown in this window.</summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            // Only Top and Bottom are written; Android also sets Left and Right.
            Window window = Window;
            bool fullscreen = window == null || window.Attributes.Flags.HasFlag(WindowManagerFlags.Fullscreen);
            bool keyboardShown = window != null && InputMethodManager.Device.Window == window;
            outRect.Top = fullscreen ? 0 : Window.StatusBarHeight;
            outRect.Bottom = Resources.System.DisplayMetrics.HeightPixels - (keyboardShown ? InputMethodManager.KeyboardHeight : 0);
        }

        public void ClearFocus()
        {
            if (Context is Activity activity && (activity.CurrentFocus == this || RootView == this))
                activity.CurrentFocus = null;
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;
    }

    [Register("android/view/ViewGroup")]
    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>
        /// A child that already has a parent is added again without complaint; Android throws
        /// IllegalStateException.
        /// </summary>
        public void AddView(View child) => children.Add(child);

        public override View FindViewById(int id) => base.FindViewById(id) ?? children.Select(child => child.FindViewById(id)).FirstOrDefault(view => view != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) => (Width, Height) = (width, height);

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;

        internal void DispatchGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }

    public class Window : Java.Lang.Object
    {
        /// <summary>Stand-in setting: the device's status bar height in px.</summary>
        public static int StatusBarHeight { get; set; } = 72;

        internal readonly ViewTreeObserver Observer = new ViewTreeObserver();
        internal readonly IBinder Token = new Android.OS.Binder();
        private WindowManagerLayoutParams attributes = new WindowManagerLayoutParams();

        internal Window(Activity activity) => DecorView = new FrameLayout(activity);

        public View DecorView { get; }

        /// <summary>Setting applies the flags and lays the window out again.</summary>
        public WindowManagerLayoutParams Attributes
        {
            get => attributes;
            set
            {
                attributes = value;
                // The global-layout event fires inside this setter; Android raises it on a later
                // layout pass.
                Observer.DispatchGlobalLayout();
            }
        }
    }

    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; set; }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetSize(Point outSize)
        {
            outSize.X = Resources.System.DisplayMetrics.WidthPixels;
            outSize.Y = Resources.System.DisplayMetrics.HeightPixels;
        }
    }

    /// <summary>Builds views from the layouts embedded in the assembly that holds the Resource class.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly Context context;

        private LayoutInflater(Context context) => this.context = context;

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            FieldInfo layout = RegisterAttribute.LoadedTypes()
                .Where(type => type.Name == "Layout" && type.DeclaringType?.Name == "Resource")
                .SelectMany(type => type.GetFields())
                .First(field => Equals(field.GetValue(null), resource));
            Assembly assembly = layout.DeclaringType.Assembly;
            string name = assembly.GetManifestResourceNames().First(n => n.EndsWith("." + layout.Name + ".axml"));
            View view = Build(XElement.Load(assembly.GetManifestResourceStream(name)), layout.DeclaringType.DeclaringType.GetNestedType("Id"));
            if (root == null)
                return view;
            root.AddView(view);
            return root;
        }

        private View Build(XElement element, Type ids)
        {
            string name = element.Name.LocalName;
            // Only android:id is read from each element; Android also applies the other
            // attributes, such as layout sizes.
            var view = (View)Activator.CreateInstance(RegisterAttribute.FindType(name.Contains('.') ? name : "android.widget." + name), context);
            string id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
                view.Id = (int)ids.GetField(id.Substring(id.IndexOf('/') + 1)).GetValue(null);
            foreach (XElement child in element.Elements())
                ((ViewGroup)view).AddView(Build(child, ids));
            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public enum ShowFlags
    {
        Implicit = 1
    }

    /// <summary>The device's one soft keyboard.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Device = new InputMethodManager();

        /// <summary>Stand-in setting: the soft keyboard's height in px.</summary>
        public static int KeyboardHeight { get; set; } = 800;

        /// <summary>The window the keyboard is shown in, or null.</summary>
        internal Window Window { get; private set; }

        public bool IsAcceptingText => Window != null;

        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            if (!(view is EditText) || !(view.Context is Activity activity))
                return false;
            activity.CurrentFocus = view;
            Window = activity.Window;
            Window.Observer.DispatchGlobalLayout();
            return true;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            Window window = Window;
            if (windowToken == null || window?.Token != windowToken)
                return false;
            Window = null;
            window.Observer.DispatchGlobalLayout();
            return true;
        }
    }
}
