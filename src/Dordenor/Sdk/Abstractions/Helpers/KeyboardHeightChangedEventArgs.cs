/*
 * Carries the new keyboard height to OnKeyboardHeightChanged handlers; the height is fixed at
 * construction.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Helpers
{
    public class KeyboardHeightChangedEventArgs : EventArgs
    {
        public KeyboardHeightChangedEventArgs(double height)
        {
            Height = height;
        }

        public double Height { get; }
    }
}
