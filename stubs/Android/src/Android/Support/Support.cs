// Stand-in for the Android support libraries (Xamarin.Android.Support v4, v7 AppCompat, v7 MediaRouter, Design).
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => Android.Graphics.Color.White;
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public class DrawableCompat : Java.Lang.Object
    {
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint)
        {
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
    }

    public class AppCompatDialog : Android.App.Dialog
    {
    }

    public class AlertDialog : AppCompatDialog
    {
        string title;

        protected override string Title => this.title;

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context, int themeResId)
            {
            }

            public Builder SetTitle(string title)
            {
                this.dialog.title = title;
                return this;
            }

            public Builder SetCustomTitle(View customTitleView) => this;

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public Builder SetView(View view) => this;

            public AlertDialog Create() => this.dialog;
        }
    }

    public class MediaRouteButton : View
    {
        public MediaRouteButton(Context context) : base(context)
        {
        }

        public void SetRemoteIndicatorDrawable(Android.Graphics.Drawables.Drawable d)
        {
        }
    }
}

namespace Android.Support.V7.Media
{
    public sealed class MediaRouter : Java.Lang.Object
    {
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public IMenu Menu { get; } = new Menu();
    }
}

namespace Android.Support.Design.Widget
{
    public class TextInputLayout : Android.Widget.LinearLayout
    {
        public TextInputLayout(Context context) : base(context)
        {
        }

        public string Hint { get; set; }

        public Android.Widget.EditText EditText
        {
            get
            {
                for (var i = 0; i < this.ChildCount; i++)
                {
                    if (this.GetChildAt(i) is Android.Widget.EditText editText)
                    {
                        return editText;
                    }
                }

                return null;
            }
        }
    }
}
