// Stand-in for the Android host (Mono.Android): Android.Util.
using System;

namespace Android.Util
{
    public sealed class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Warn(string tag, string msg) => Write("W", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return msg.Length;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; private set; } = 3f;

        public int WidthPixels { get; private set; } = 1080;

        public int HeightPixels { get; private set; } = 1920;

        public void SetTo(DisplayMetrics o)
        {
            this.Density = o.Density;
            this.WidthPixels = o.WidthPixels;
            this.HeightPixels = o.HeightPixels;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}
