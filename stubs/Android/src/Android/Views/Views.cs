// Stand-in for the Android host (Mono.Android): Android.Views and Android.Views.InputMethods.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        public ContextThemeWrapper(Context context, int themeResId) : base(context)
        {
        }
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
    }

    public class View : Java.Lang.Object
    {
        ViewGroup.LayoutParams layoutParameters;

        public View(Context context)
        {
            this.Context = context;
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; }

        public int Id { get; set; }

        public IViewParent Parent { get; internal set; }

        public View RootView => this.Parent is View parent ? parent.RootView : this;

        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public Android.OS.IBinder WindowToken { get; } = new WindowBinder();

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => this.layoutParameters;
            set
            {
                this.layoutParameters = value;
                this.ViewTreeObserver.OnGlobalLayout(this);
            }
        }

        public int Width => this.Size(this.layoutParameters?.Width, v => v.Width, m => m.WidthPixels);

        public int Height => this.Size(this.layoutParameters?.Height, v => v.Height, m => m.HeightPixels);

        public int Left => 0;

        public int Top => 0;

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool IsFocused { get; private set; }

        public bool Clickable { get; set; }

        public ViewStates Visibility { get; set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public float ScaleX { get; set; } = 1;

        public float ScaleY { get; set; } = 1;

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float Rotation { get; set; }

        public Android.Graphics.Drawables.Drawable Background { get; set; }

        public Android.Animation.StateListAnimator StateListAnimator { get; set; }

        public string ContentDescription { get; set; }

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        public virtual View FindViewById(int id) => this.Id == id ? this : null;

        public bool RequestFocus()
        {
            this.SetFocus(true);
            return true;
        }

        public void ClearFocus() => this.SetFocus(false);

        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            var metrics = Resources.System.DisplayMetrics;
            outRect.Set(0, (int)(24 * metrics.Density), metrics.WidthPixels, metrics.HeightPixels - Android.Views.InputMethods.InputMethodManager.KeyboardHeight);
        }

        // The content in the window's decor view sits below the status bar, as the platform lays it out.
        public void GetLocationOnScreen(int[] location)
        {
            var parent = this.Parent as View;
            var frame = new Rect();
            (parent as DecorView)?.GetWindowVisibleDisplayFrame(frame);
            parent?.GetLocationOnScreen(location);
            location[0] = (parent == null ? 0 : location[0]) + this.Left + (int)this.TranslationX;
            location[1] = (parent == null ? 0 : location[1]) + frame.Top + this.Top + (int)this.TranslationY;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void Invalidate()
        {
        }

        public void SetBackgroundResource(int resid)
        {
        }

        public void SetBackgroundColor(Color color)
        {
            this.Background = new Android.Graphics.Drawables.ColorDrawable(color);
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
        }

        void SetFocus(bool focused)
        {
            if (this.IsFocused != focused)
            {
                this.IsFocused = focused;
                this.FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
            }
        }

        int Size(int? spec, Func<View, int> ofParent, Func<DisplayMetrics, int> ofScreen)
        {
            if (spec >= 0)
            {
                return spec.Value;
            }

            if (spec == ViewGroup.LayoutParams.WrapContent)
            {
                return 0;
            }

            return this.Parent is View parent ? ofParent(parent) : ofScreen(Resources.System.DisplayMetrics);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                this.HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        sealed class WindowBinder : Java.Lang.Object, Android.OS.IBinder
        {
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => this.children.Count;

        public View GetChildAt(int index) => index >= 0 && index < this.children.Count ? this.children[index] : null;

        public void AddView(View child)
        {
            (child.Parent as ViewGroup)?.RemoveView(child);
            this.children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (this.children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveAllViews()
        {
            foreach (var child in this.children.ToArray())
            {
                this.RemoveView(child);
            }
        }

        public void SetClipChildren(bool clipChildren)
        {
        }

        public override View FindViewById(int id)
        {
            var found = base.FindViewById(id);
            for (var i = 0; found == null && i < this.children.Count; i++)
            {
                found = this.children[i].FindViewById(id);
            }

            return found;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                this.Width = width;
                this.Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int RightMargin { get; set; }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;

        internal void OnGlobalLayout(View view) => this.GlobalLayout?.Invoke(view, EventArgs.Empty);
    }

    sealed class DecorView : ViewGroup
    {
        internal DecorView() : base(Android.App.Application.Context)
        {
        }
    }

    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new DecorView();

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public void SetSoftInputMode(SoftInput mode)
        {
        }

        public void AddFlags(WindowManagerFlags flags) => this.Attributes.Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => this.Attributes.Flags &= ~flags;
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        HideNavigation = 0x2,
        Fullscreen = 0x4,
        LayoutStable = 0x100,
        LayoutHideNavigation = 0x200,
        LayoutFullscreen = 0x400,
        ImmersiveSticky = 0x1000
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetSize(Point outSize)
        {
            var metrics = Resources.System.DisplayMetrics;
            outSize.Set(metrics.WidthPixels, metrics.HeightPixels);
        }

        public void GetRealMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(Resources.System.DisplayMetrics);
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<int, Func<Context, View>> Layouts = new Dictionary<int, Func<Context, View>>();
        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static void AddLayout(int resource, Func<Context, View> layout)
        {
            lock (Layouts)
            {
                Layouts[resource] = layout;
            }
        }

        public View Inflate(int resource, ViewGroup root)
        {
            Func<Context, View> layout;
            lock (Layouts)
            {
                if (!Layouts.TryGetValue(resource, out layout))
                {
                    throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
                }
            }

            var view = layout(this.context);
            root?.AddView(view);
            return root ?? view;
        }
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);

        void Clear();
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        IMenuItem SetEnabled(bool enabled);

        void SetShowAsAction(ShowAsAction actionEnum);

        IMenuItem SetActionView(View view);
    }

    sealed class Menu : Java.Lang.Object, IMenu
    {
        public List<IMenuItem> Items { get; } = new List<IMenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem();
            this.Items.Add(item);
            return item;
        }

        public void Clear() => this.Items.Clear();
    }

    sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public View ActionView { get; private set; }

        public IMenuItem SetEnabled(bool enabled) => this;

        public void SetShowAsAction(ShowAsAction actionEnum)
        {
        }

        public IMenuItem SetActionView(View view)
        {
            this.ActionView = view;
            return this;
        }
    }

    [Flags]
    public enum ShowAsAction
    {
        Always = 2
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    // The soft keyboard: while it is shown it takes the lower part of the window, which lays out again as it comes
    // and goes.
    public class InputMethodManager : Java.Lang.Object
    {
        static View window;

        public bool IsAcceptingText { get; private set; }

        internal static int KeyboardHeight { get; private set; }

        // The keyboard comes up for a view of the window, as on a tap in a text field.
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            window = view.RootView;
            return this.Set(true, Android.Content.Res.Resources.System.DisplayMetrics.HeightPixels * 2 / 5);
        }

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => this.Set(false, 0);

        bool Set(bool shown, int height)
        {
            var wasShown = this.IsAcceptingText;
            this.IsAcceptingText = shown;
            KeyboardHeight = height;
            window?.ViewTreeObserver.OnGlobalLayout(window);
            return wasShown != shown;
        }
    }
}
