/*
 * Tracks the soft keyboard: a settable height, events for showing, hiding and height changes, and
 * a call that hides it.
 */
using System;
using Dordenor.Sdk.Abstractions.Helpers;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IKeyboardService
    {
        double HeightOfKeyboard { get; set; }

        event EventHandler OnKeyboardShown;

        event EventHandler OnKeyboardHidden;

        event EventHandler<KeyboardHeightChangedEventArgs> OnKeyboardHeightChanged;

        void HideKeyboard();
    }
}
