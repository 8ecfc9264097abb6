// Stand-in for the Android support libraries (Xamarin.Android.Support v4, v7 AppCompat, v7 MediaRouter, Design).
using System;
using System.Collections.Generic;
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
        readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons =
            new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();

        string title;
        View view;

        public override string Title => this.title;

        // The texts that the dialog's views show, as a user reads them.
        public override string Text => string.Join(" ", Texts(this.view));

        public string ButtonText(DialogButtonType which) => this.buttons.TryGetValue(which, out var button) ? button.Text : null;

        // A tap on one of the dialog's buttons: the dialog goes and the button's handler runs.
        public void Click(DialogButtonType which)
        {
            this.Dismiss();
            if (this.buttons.TryGetValue(which, out var button))
            {
                button.Handler?.Invoke(this, new DialogClickEventArgs(which));
            }
        }

        static IEnumerable<string> Texts(View view)
        {
            if (view is Android.Widget.TextView textView && !string.IsNullOrEmpty(textView.Text))
            {
                yield return textView.Text;
            }

            for (var i = 0; i < ((view as ViewGroup)?.ChildCount ?? 0); i++)
            {
                foreach (var text in Texts(((ViewGroup)view).GetChildAt(i)))
                {
                    yield return text;
                }
            }
        }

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

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                this.dialog.buttons[DialogButtonType.Negative] = (text, handler);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                this.dialog.buttons[DialogButtonType.Positive] = (text, handler);
                return this;
            }

            public Builder SetView(View view)
            {
                this.dialog.view = view;
                return this;
            }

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
