/*
 * Android calls OnCreateDialog, which copies the model's title, message, optional input view and
 * non-empty button texts into an AlertDialog.Builder. Each button handler runs that button's
 * action and then completes the model's TaskCompletionSource. Before that, a positive click copies
 * the EditText's text into any InputAlertResult. The model is the state shared with the caller,
 * who awaits that task.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Dordenor.Sdk.Lib.Droid.AlertDialogAndroid
{
    /// <summary>
    /// Shows the dialog that AlertDialogModel describes and completes its task when a button is
    /// pressed (true for positive) or the dialog is cancelled (false). The caller dismisses it.
    /// </summary>
    public class AlertDialogFragment : DialogFragment
    {
        /// <summary>
        /// Must be set before the dialog is created, because OnCreateDialog and OnCancel use it
        /// without a null check.
        /// </summary>
        public AlertDialogModel AlertDialogModel { get; set; }

        public static AlertDialogFragment NewInstance(Bundle args)
        {
            return new AlertDialogFragment { Arguments = args };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity)
                .SetTitle(AlertDialogModel.Title)
                .SetMessage(AlertDialogModel.Message);

            if (AlertDialogModel.InputLayout != null)
            {
                builder.SetView(AlertDialogModel.InputLayout);
            }

            // A button is added only when its text is non-empty; with neither button, only
            // cancelling completes the task.
            if (!string.IsNullOrEmpty(AlertDialogModel.PositiveButtonText))
            {
                builder.SetPositiveButton(AlertDialogModel.PositiveButtonText, (sender, e) =>
                {
                    // Set only for input alerts, which must then also supply EditTextView.
                    if (AlertDialogModel.InputAlertResult != null)
                    {
                        AlertDialogModel.InputAlertResult.IsOk = true;
                        AlertDialogModel.InputAlertResult.InputValue = AlertDialogModel.EditTextView.Text;
                    }

                    AlertDialogModel.PositiveAction?.Invoke();
                    // TrySetResult ignores a second completion, such as a later cancel, where
                    // SetResult would throw.
                    AlertDialogModel.TaskCompletionSource.TrySetResult(true);
                });
            }

            if (!string.IsNullOrEmpty(AlertDialogModel.NegativeButtonText))
            {
                builder.SetNegativeButton(AlertDialogModel.NegativeButtonText, (sender, e) =>
                {
                    AlertDialogModel.NegativeAction?.Invoke();
                    AlertDialogModel.TaskCompletionSource.TrySetResult(false);
                });
            }

            return builder.Create();
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            AlertDialogModel.TaskCompletionSource.TrySetResult(false);
        }
    }
}
