// Stand-in for the Android host (Mono.Android): Android.Content, Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string AudioService = "audio";
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>
        {
            [ActivityService] = new Android.App.ActivityManager(),
            [AlarmService] = new Android.App.AlarmManager(),
            [AudioService] = new Android.Media.AudioManager(),
            [InputMethodService] = new Android.Views.InputMethods.InputMethodManager(),
            [WindowService] = new Android.Views.WindowManager()
        };

        internal static readonly List<Tuple<BroadcastReceiver, IntentFilter>> Receivers = new List<Tuple<BroadcastReceiver, IntentFilter>>();

        public virtual Resources Resources => Resources.System;

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Java.Lang.ClassLoader ClassLoader { get; } = new Java.Lang.ClassLoader();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public Java.Lang.Object GetSystemService(string name) => Services.TryGetValue(name, out var service) ? service : null;

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (receiver != null)
            {
                lock (Receivers)
                {
                    Receivers.Add(Tuple.Create(receiver, filter));
                }
            }

            return filter.Action == "android.intent.action.BATTERY_CHANGED" ? new Intent(filter.Action).PutExtra("level", 100).PutExtra("scale", 100) : null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
            {
                Receivers.RemoveAll(r => r.Item1 == receiver);
            }
        }

        public void SendBroadcast(Intent intent)
        {
            BroadcastReceiver[] targets;
            lock (Receivers)
            {
                targets = Receivers.FindAll(r => r.Item2.Action == intent.Action).ConvertAll(r => r.Item1).ToArray();
            }

            foreach (var receiver in targets)
            {
                receiver.OnReceive(this, intent);
            }
        }

        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray();
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(Context @base)
        {
            this.BaseContext = @base;
        }

        public Context BaseContext { get; private set; }
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            this.Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            this.Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            this.Component = type;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        public string DataString => this.Data?.ToString();

        internal Type Component { get; }

        public Bundle Extras => this.extras.Count == 0 ? null : new Bundle();

        public Intent PutExtra(string name, int value) => this.Put(name, value);

        public Intent PutExtra(string name, string value) => this.Put(name, value);

        Intent Put(string name, object value)
        {
            this.extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => this.extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;

        public string GetStringExtra(string name) => this.extras.TryGetValue(name, out var value) ? value as string : null;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action)
        {
            this.Action = action;
        }

        internal string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(DialogButtonType which)
        {
            this.Which = which;
        }

        public DialogButtonType Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        SensorLandscape = 6
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }

    public class ColorStateList : Java.Lang.Object
    {
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList();
    }

    public class TypedArray : Java.Lang.Object
    {
        public Android.Graphics.Drawables.Drawable GetDrawable(int index) => new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);

        public void Recycle()
        {
        }
    }
}
