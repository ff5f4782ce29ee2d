// Stand-in of the Android device: Android.Widget, Android.Text and Android.Support.Design.Widget. Not the real bindings.
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.Widget
{
    [Register("android/widget/FrameLayout")]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int RightMargin { get; set; }
        }
    }

    [Register("android/widget/TextView")]
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = "";
        public InputTypes InputType { get; set; }

        /// <summary>Only changes how the text is drawn, which the stand-in does not do.</summary>
        public void SetSingleLine()
        {
        }
    }

    [Register("android/widget/EditText")]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    [Register("android/widget/Button")]
    public class Button : TextView
    {
        internal Action Click;

        public Button(Context context) : base(context)
        {
        }

        public bool PerformClick()
        {
            Click?.Invoke();
            return Click != null;
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        /// <summary>Stand-in: the toast the device shows now.</summary>
        public static Toast Shown { get; private set; }

        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { Text = text, Duration = duration };

        public void SetText(string s) => Text = s;

        /// <summary>
        /// Show only records the toast in Shown, where it stays until another toast is shown, and
        /// Duration is never used; Android displays the toast and removes it when the duration
        /// ends.
        /// </summary>
        public void Show() => Shown = this;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        TextVariationUri = 0x10,
        TextVariationEmailAddress = 0x20,
        TextFlagCapSentences = 0x4000
    }
}

namespace Android.Support.Design.Widget
{
    [Register("android/support/design/widget/TextInputLayout")]
    public class TextInputLayout : FrameLayout
    {
        public TextInputLayout(Context context) : base(context)
        {
        }

        public string Hint { get; set; }
    }

    [Register("android/support/design/widget/TextInputEditText")]
    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context)
        {
        }
    }
}
