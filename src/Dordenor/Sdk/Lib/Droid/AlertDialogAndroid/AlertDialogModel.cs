/*
 * Shared state of one alert. The caller fills in the texts, the action for each button and, for
 * input alerts, the input view, its EditText and an InputAlertResult. The caller then awaits
 * TaskCompletionSource, which AlertDialogFragment completes.
 */
using System;
using System.Threading.Tasks;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Lib.Droid.AlertDialogAndroid
{
    public class AlertDialogModel
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string PositiveButtonText { get; set; }

        public string NegativeButtonText { get; set; }

        public Action PositiveAction { get; set; }

        public Action NegativeAction { get; set; }

        /// <summary>
        /// Must not be null: every button click and every cancel completes it.
        /// </summary>
        public TaskCompletionSource<bool> TaskCompletionSource { get; set; }

        public View InputLayout { get; set; }

        public EditText EditTextView { get; set; }

        public TextInputLayout TextInputLayout { get; set; }

        public InputAlertResult InputAlertResult { get; set; }
    }
}
