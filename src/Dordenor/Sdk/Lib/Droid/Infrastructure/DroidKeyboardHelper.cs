/*
 * Converts the portable KeyboardType into Android InputTypes flags by combining an input class
 * with a variation or flag.
 */
using Android.Text;
using Dordenor.Sdk.Abstractions.Helpers;

namespace Dordenor.Sdk.Lib.Droid.Infrastructure
{
    public static class DroidKeyboardHelper
    {
        public static InputTypes GetKeyboardInfo(KeyboardType keyboardType)
        {
            switch (keyboardType)
            {
                case KeyboardType.Text:
                    // Plain text that capitalizes the first letter of each sentence.
                    return InputTypes.ClassText | InputTypes.TextFlagCapSentences;
                case KeyboardType.Numeric:
                    return InputTypes.ClassNumber;
                case KeyboardType.Email:
                    return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                case KeyboardType.Telephone:
                    return InputTypes.ClassPhone;
                case KeyboardType.Url:
                    return InputTypes.ClassText | InputTypes.TextVariationUri;
                // Default and any value outside the enum land here, so a new KeyboardType member
                // gets plain text until it has its own case.
                default:
                    return InputTypes.ClassText;
            }
        }
    }
}
