// Stand-in for the Android host (Mono.Android): Android.Text and Android.Text.Method.
using System;
using System.Collections.Generic;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        ClassNumber = 0x2,
        ClassPhone = 0x3,
        TextVariationUri = 0x10,
        TextVariationEmailAddress = 0x20,
        NumberFlagDecimal = 0x2000,
        TextVariationPassword = 0x80,
        NumberVariationPassword = 0x10
    }

    public sealed class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text)
        {
            this.Text = text;
        }

        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod : Android.Runtime.IJavaObject
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
}
