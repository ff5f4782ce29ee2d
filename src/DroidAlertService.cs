/*
 * Shows modal alerts by handing an AlertDialogModel to an AlertDialogFragment on the current
 * activity and turning the button callbacks into awaitable tasks. Each method creates a
 * TaskCompletionSource and stores it in the model. It then shows the fragment on the UI thread,
 * awaits the task that the fragment completes, and posts a dismissal that tolerates state loss.
 * The input variant also builds a text field and returns the InputAlertResult kept in the model.
 * Every call reads the current activity when it runs, so one must exist.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.AlertDialogAndroid;
using Dordenor.Sdk.Lib.Droid.Infrastructure;
using KeyboardType = Dordenor.Sdk.Abstractions.Helpers.KeyboardType;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidAlertService : IAlertService
    {
        public async Task DisplayAlertAsync(string title, string message, string cancel)
        {
            // Routes to the six-argument overload with cancel as the negative text, an empty
            // positive text and no actions, so it completes when the fragment completes the task.
            await DisplayAlertAsync(title, message, cancel, string.Empty, null, null);
        }

        public async Task<bool> DisplayAlertAsync(string title, string message, string ok, string cancel)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // Read from whichever activity is current at call time; if none is, this line throws
            // before any dialog exists.
            FragmentTransaction ft = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager.BeginTransaction();

            // The back-stack entry is unnamed; when adding one is not allowed, the dialog is shown
            // without it.
            if (ft.IsAddToBackStackAllowed)
            {
                ft.AddToBackStack(null);
            }

            // An IllegalStateException from Show, for example after the activity has saved its
            // state, fails the awaited task.
            AlertDialogFragment alert = AlertDialogFragment.NewInstance(null);

            alert.AlertDialogModel = new AlertDialogModel
            {
                Title = title,
                Message = message,
                PositiveButtonText = ok,
                NegativeButtonText = cancel,
                TaskCompletionSource = taskCompletionSource
            };

            // Show must run on the UI thread, while this method may be awaited from any thread.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.Show(ft, "dialog");
                }
                catch (Java.Lang.IllegalStateException e)
                {
                    // The dialog can't be shown, so the awaited task fails with the exception
                    taskCompletionSource.TrySetException(e);
                }
            });

            // Resumes once the fragment sets a result or Show has failed; in the failure case the
            // await rethrows and the dismissal below never runs.
            bool result = await alert.AlertDialogModel.TaskCompletionSource.Task;

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    // Allowing state loss lets the dismissal go through even after the activity
                    // has saved its state.
                    alert.DismissAllowingStateLoss();
                }
                catch (Java.Lang.IllegalStateException)
                {
                    // If something wrong - just do nothing
                }
            });

            // The value the fragment put into the task, returned once the dismissal has been
            // handed to the UI thread.
            return result;
        }

        public async Task DisplayAlertAsync(string title, string message, string negativeText, string positiveText, Action negativeAction, Action positiveAction)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            FragmentTransaction ft = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager.BeginTransaction();

            if (ft.IsAddToBackStackAllowed)
            {
                ft.AddToBackStack(null);
            }

            AlertDialogFragment alert = AlertDialogFragment.NewInstance(null);

            alert.AlertDialogModel = new AlertDialogModel
            {
                Title = title,
                Message = message,
                NegativeButtonText = negativeText,
                PositiveButtonText = positiveText,
                NegativeAction = negativeAction,
                PositiveAction = positiveAction,
                TaskCompletionSource = taskCompletionSource
            };

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.Show(ft, "dialog");
                }
                catch (Java.Lang.IllegalStateException e)
                {
                    // The dialog can't be shown, so the awaited task fails with the exception
                    taskCompletionSource.TrySetException(e);
                }
            });

            // Only completion matters here; the chosen button's action reaches the fragment
            // through the model.
            await alert.AlertDialogModel.TaskCompletionSource.Task;
            // The dismissal is handed to the UI thread and not awaited, so the method may return
            // before the dialog is gone.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                alert.DismissAllowingStateLoss();
            });
        }

        public async Task<InputAlertResult> DisplayInputAlertAsync(string title, string message, string ok, string cancel, KeyboardType keyboardType)
        {
            return await DisplayInputAlertAsync(title, message, ok, cancel, keyboardType, null);
        }

        public async Task<InputAlertResult> DisplayInputAlertAsync(string title, string message, string ok, string cancel, KeyboardType keyboardType, string inputPlaceholder)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // Maps the shared keyboard type to the Android input type applied to the edit field
            // below.
            InputTypes inputType = DroidKeyboardHelper.GetKeyboardInfo(keyboardType);

            FrameLayout layout = new FrameLayout(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            FrameLayout.LayoutParams llParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            // The margins are 20 dp converted to pixels and truncated: at density 2.75 each side
            // is (int)55.0 = 55 px.
            float density = Application.Context.Resources.DisplayMetrics.Density;

            llParams.LeftMargin = (int)(20f * density);
            llParams.RightMargin = (int)(20f * density);

            // Hint is to set inside of TextInputLayout because it's stupid
            TextInputLayout textInputLayout = (TextInputLayout)LayoutInflater.From(layout.Context).Inflate(Resource.Layout.TextInputLayout, null);

            textInputLayout.Hint = inputPlaceholder;

            // The edit field comes from the inflated TextInputLayout, so this id must exist in
            // that layout resource.
            EditText editText = (EditText) textInputLayout.FindViewById(Resource.Id.textInputEdit);

            editText.SetSingleLine();
            editText.LayoutParameters = llParams;
            editText.Focusable = true;
            editText.FocusableInTouchMode = true;
            editText.InputType = inputType;

            layout.AddView(textInputLayout);

            FragmentTransaction ft = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FragmentManager.BeginTransaction();

            if (ft.IsAddToBackStackAllowed)
            {
                ft.AddToBackStack(null);
            }

            AlertDialogFragment alert = AlertDialogFragment.NewInstance(null);

            // InputAlertResult starts as not OK, with the field's text at creation time; the
            // caller gets this unless the fragment changes it.
            alert.AlertDialogModel = new AlertDialogModel
            {
                Title = title,
                Message = message,
                PositiveButtonText = ok,
                NegativeButtonText = cancel,
                TaskCompletionSource = taskCompletionSource,
                InputLayout = layout,
                EditTextView = editText,
                TextInputLayout = textInputLayout,
                InputAlertResult = new InputAlertResult
                {
                    IsOk = false,
                    InputValue = editText.Text
                }
            };

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.Show(ft, "dialog");
                }
                catch (Java.Lang.IllegalStateException e)
                {
                    // The dialog can't be shown, so the awaited task fails with the exception
                    taskCompletionSource.TrySetException(e);
                }
            });

            await alert.AlertDialogModel.TaskCompletionSource.Task;

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.DismissAllowingStateLoss();
                }
                catch (Java.Lang.IllegalStateException)
                {
                    // If something wrong - just do nothing
                }
            });

            // Returned from the model rather than from the task, whose bool value is ignored here.
            return alert.AlertDialogModel.InputAlertResult;
        }
    }
}
