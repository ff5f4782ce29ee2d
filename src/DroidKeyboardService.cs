/*
 * Tracks the soft keyboard by listening to global layout passes of the current activity's decor
 * view. Each pass recomputes the keyboard height in dp. It raises a shown or hidden event when the
 * input method's accepting-text state changes, using previousInputState to remember the last
 * state. The listener is attached at construction and on app resume and detached on pause and on
 * Dispose, and isGlobalListenerAdded keeps at most one attachment.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using CurrentActivity = Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidKeyboardService : IKeyboardService, IDisposable
    {
        private bool disposed;
        private bool isGlobalListenerAdded;
        private View observedView;
        /// <summary>
        /// Starting at Gone means the first layout pass while text is accepted raises
        /// OnKeyboardShown.
        /// </summary>
        private ViewStates previousInputState = ViewStates.Gone;
        private double heightOfKeyboard;

        /// <summary>
        /// Looked up from the current activity on every access.
        /// </summary>
        private InputMethodManager InputMethodManager => CurrentActivity.CrossCurrentActivity.Current.Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;

        public DroidKeyboardService()
        {
            StateManager.AppPaused += StateManager_AppPaused;
            StateManager.AppResumed += StateManager_AppResumed;

            AddGlobalLayoutListener();
        }

        public double HeightOfKeyboard
        {
            get { return heightOfKeyboard; }
            set
            {
                // The event fires only for a change above 0.00001, and before the field is
                // updated, so handlers that read HeightOfKeyboard still see the old value.
                if (Math.Abs(value - heightOfKeyboard) > 0.00001)
                {
                    this.OnKeyboardHeightChanged?.Invoke(this, new KeyboardHeightChangedEventArgs(value));
                }

                heightOfKeyboard = value;
            }
        }

        public event EventHandler OnKeyboardShown;
        public event EventHandler OnKeyboardHidden;
        public event EventHandler<KeyboardHeightChangedEventArgs> OnKeyboardHeightChanged;

        public void HideKeyboard()
        {
            if (InputMethodManager == null)
            {
                return;
            }

            // Window token of the focused view, or null when nothing has focus.
            var binder = CurrentActivity.CrossCurrentActivity.Current.Activity.CurrentFocus?.WindowToken;
            InputMethodManager.HideSoftInputFromWindow(binder, HideSoftInputFlags.None);
            // Clearing focus through the decor view also clears the focused child view inside it.
            CurrentActivity.CrossCurrentActivity.Current.Activity.Window.DecorView.ClearFocus();
        }

        private void StateManager_AppResumed()
        {
            AddGlobalLayoutListener();
        }

        private void StateManager_AppPaused()
        {
            RemoveGlobalLayoutListener();
        }

        private void AddGlobalLayoutListener()
        {
            if (isGlobalListenerAdded)
            {
                return;
            }

            // Subscribes on whichever activity is current. The later removal targets the same
            // view, even if the activity has changed since.
            observedView = CurrentActivity.CrossCurrentActivity.Current.Activity.Window.DecorView;
            observedView.ViewTreeObserver.GlobalLayout += ViewTreeObserver_GlobalLayout;
            isGlobalListenerAdded = true;
        }

        private void RemoveGlobalLayoutListener()
        {
            if (!isGlobalListenerAdded)
            {
                return;
            }

            observedView.ViewTreeObserver.GlobalLayout -= ViewTreeObserver_GlobalLayout;
            isGlobalListenerAdded = false;
        }

        private void ViewTreeObserver_GlobalLayout(object sender, EventArgs e)
        {
            // The height is recomputed on every layout pass, before the shown or hidden check.
            SetKeyboardSize();

            // Two layout passes in the same state raise nothing; only a change in the
            // accepting-text state fires an event.
            if (InputMethodManager.IsAcceptingText &&
                previousInputState == ViewStates.Gone)
            {
                this.OnKeyboardShown?.Invoke(this, EventArgs.Empty);
                previousInputState = ViewStates.Visible;
            }
            else if (!InputMethodManager.IsAcceptingText && previousInputState == ViewStates.Visible)
            {
                this.OnKeyboardHidden?.Invoke(this, EventArgs.Empty);
                previousInputState = ViewStates.Gone;
            }
        }

        private void SetKeyboardSize()
        {
            View view = CurrentActivity.CrossCurrentActivity.Current.Activity.Window.DecorView;
            float density = CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density;

            Rect r = new Rect();
            view.GetWindowVisibleDisplayFrame(r);

            // Hidden height in dp: a root view of 2000 px, a visible frame bottom of 1200 px and a
            // density of 2.5 give (2000 - 1200) / 2.5 = 320.
            HeightOfKeyboard = (view.RootView.Height - r.Bottom) / density;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Unsubscribing from the static StateManager events matters, since otherwise
                    // they keep this instance reachable and reattach the listener on resume.
                    StateManager.AppPaused -= StateManager_AppPaused;
                    StateManager.AppResumed -= StateManager_AppResumed;

                    RemoveGlobalLayoutListener();
                }

                disposed = true;
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
