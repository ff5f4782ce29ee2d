/*
 * Tests for the Android alert and toast services. Each alert call shows a dialog in the test
 * activity, and the returned task completes once a button is pressed or the dialog is cancelled.
 * Every AlertTests instance has its own service and activity, and ShownButton looks up the dialog
 * showing at that moment. The toast test checks how the library's ToastLength maps to Android's
 * and that an unmapped value throws.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Lib.Droid.AlertDialogAndroid;
using Dordenor.Sdk.Lib.Droid.Services.Implementations;
using Xunit;
using ToastLength = Dordenor.Sdk.Abstractions.Data.ToastLength;

namespace Dordenor.Sdk.Lib.Droid.Tests
{
    public class AlertTests
    {
        private readonly DroidAlertService service = new DroidAlertService();
        private readonly Activity activity = Device.NewActivity();

        private Button ShownButton(DialogButtonType which)
        {
            // The dialog is looked up again on each call, so after an earlier dialog closes this
            // returns a button of the newest one.
            return Device.ShownDialog(activity).GetButton((int)which);
        }

        [Fact]
        public async Task ConfirmAnswersWhichButtonWasPressed()
        {
            Task<bool> confirm = service.DisplayAlertAsync("Delete", "Sure?", "OK", "Cancel");
            AlertDialog dialog = Device.ShownDialog(activity);
            Assert.Equal(("Delete", "Sure?"), (dialog.Title, dialog.Message));
            // Pressing positive resolves the confirm to true, and the fragment tagged "dialog" is
            // checked only after Device.RunMainThread has run.
            dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            Assert.True(await confirm);
            Device.RunMainThread();
            Assert.Null(activity.FragmentManager.FindFragmentByTag("dialog"));

            confirm = service.DisplayAlertAsync("Delete", "Sure?", "OK", "Cancel");
            ShownButton(DialogButtonType.Negative).PerformClick();
            Assert.False(await confirm);

            confirm = service.DisplayAlertAsync("Delete", "Sure?", "OK", "Cancel");
            // Cancelling without pressing a button also resolves the confirm to false.
            Device.ShownDialog(activity).Cancel();
            Assert.False(await confirm);

            // With the fragment manager's state saved, the returned task faults with a Java
            // IllegalStateException. WaitAsync caps the wait at five seconds, so a task that never
            // completes ends in a timeout and fails the assert instead of hanging.
            activity.FragmentManager.IsStateSaved = true;
            confirm = service.DisplayAlertAsync("Delete", "Sure?", "OK", "Cancel");
            await Assert.ThrowsAsync<Java.Lang.IllegalStateException>(() => confirm.WaitAsync(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public async Task AlertRunsOnlyThePressedButtonsAction()
        {
            string pressed = "";
            // Only the second action runs for the positive button, so pressed ends as "yes" and
            // not "noyes".
            Task alert = service.DisplayAlertAsync("Sync", "Retry?", "No", "Yes", () => pressed += "no", () => pressed += "yes");
            ShownButton(DialogButtonType.Positive).PerformClick();
            await alert;
            Assert.Equal("yes", pressed);
        }

        [Fact]
        public async Task OneButtonAlertCompletesWhenItsButtonIsPressed()
        {
            Task alert = service.DisplayAlertAsync("Saved", "All done", "Close");
            AlertDialog dialog = Device.ShownDialog(activity);
            // A one-button alert has no positive button, and its only button is the negative one.
            Assert.Null(dialog.GetButton((int)DialogButtonType.Positive));
            dialog.GetButton((int)DialogButtonType.Negative).PerformClick();
            await alert;
        }

        [Fact]
        public async Task InputAlertReturnsTheTypedText()
        {
            Task<InputAlertResult> input = service.DisplayInputAlertAsync("Age", "How old?", "OK", "Cancel", KeyboardType.Numeric, "Years");
            AlertDialog dialog = Device.ShownDialog(activity);
            // The hint is read from the dialog model held by the fragment tagged "dialog", while
            // the edit text is found in the dialog view by its resource id.
            AlertDialogModel model = ((AlertDialogFragment)activity.FragmentManager.FindFragmentByTag("dialog")).AlertDialogModel;
            var editText = (EditText)dialog.View.FindViewById(Resource.Id.textInputEdit);
            Assert.Equal("Years", model.TextInputLayout.Hint);
            // KeyboardType.Numeric maps to InputTypes.ClassNumber.
            Assert.Equal(InputTypes.ClassNumber, editText.InputType);
            editText.Text = "42";
            dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            InputAlertResult result = await input;
            Assert.Equal((true, "42"), (result.IsOk, result.InputValue));

            // This call passes no placeholder, and a negative press gives a result with IsOk
            // false.
            input = service.DisplayInputAlertAsync("Age", "How old?", "OK", "Cancel", KeyboardType.Default);
            ShownButton(DialogButtonType.Negative).PerformClick();
            Assert.False((await input).IsOk);
        }
    }

    public class ToastTests
    {
        [Fact]
        public void ToastShowsTheMessageForItsLength()
        {
            var service = new DroidToastService();
            service.ShowToast("Saved");
            // Without a length the toast is Short, and Toast.Shown holds the toast shown most
            // recently.
            Assert.Equal(("Saved", Android.Widget.ToastLength.Short), (Toast.Shown.Text, Toast.Shown.Duration));
            service.ShowToast("Synced", ToastLength.Long);
            Assert.Equal(("Synced", Android.Widget.ToastLength.Long), (Toast.Shown.Text, Toast.Shown.Duration));
            // A length such as 7 that the mapping does not handle makes ShowToast throw
            // ArgumentException instead of picking a length.
            Assert.Throws<ArgumentException>(() => service.ShowToast("Lost", (ToastLength)7));
        }
    }
}
