// Stand-in for the Android host (Mono.Android): Android.Graphics and Android.Graphics.Drawables.
namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Transparent => new Color(0);

        public int ToArgb() => this.argb;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));

        public static Color Rgb(int red, int green, int blue) => Argb(0xFF, red, green, blue);

        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;

        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;

        public static int GetBlueComponent(int color) => color & 0xFF;

        public static implicit operator int(Color color) => color.argb;
    }

    public class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            this.Set(x, y);
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public void Set(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public bool Equals(int x, int y) => this.X == x && this.Y == y;
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public void Set(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface Default { get; } = new Typeface();

        public static Typeface DefaultBold { get; } = new Typeface();
    }

    [System.Flags]
    public enum PaintFlags
    {
        UnderlineText = 8
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcIn { get; } = new Mode();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
        }
    }

    // A gradient of its colours along its orientation.
    public class GradientDrawable : Drawable
    {
        readonly Orientation orientation;
        readonly int[] colors;

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            this.orientation = orientation;
            this.colors = colors;
        }

        public Orientation GetOrientation() => this.orientation;

        public int[] GetColors() => this.colors;

        public sealed class Orientation : Java.Lang.Object
        {
            public static Orientation LeftRight { get; } = new Orientation();

            public static Orientation TlBr { get; } = new Orientation();

            public static Orientation TopBottom { get; } = new Orientation();

            public static Orientation TrBl { get; } = new Orientation();

            public static Orientation RightLeft { get; } = new Orientation();

            public static Orientation BrTl { get; } = new Orientation();

            public static Orientation BottomTop { get; } = new Orientation();

            public static Orientation BlTr { get; } = new Orientation();
        }
    }
}
