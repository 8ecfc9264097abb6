// Stand-in for the Android host (Mono.Android): Android.App.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application current;
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
            current = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        public static Context Context => current ?? new Application();

        public override Context ApplicationContext => this;

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityDestroyed(Activity activity);
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnTrimMemory(TrimMemory level)
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            this.callbacks.Add(callback);
        }

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in current?.callbacks.ToArray() ?? new IActivityLifecycleCallbacks[0])
            {
                call(callback);
            }
        }
    }

    public enum TrimMemory
    {
        Complete = 80,
        Moderate = 60,
        Background = 40,
        UiHidden = 20,
        RunningCritical = 15,
        RunningLow = 10,
        RunningModerate = 5
    }

    public class Activity : ContextThemeWrapper
    {
        ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

        public Activity()
        {
            this.FragmentManager = new FragmentManager();
        }

        public FragmentManager FragmentManager { get; }

        public Window Window { get; } = new Window();

        public View CurrentFocus => null;

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public IWindowManager WindowManager => (IWindowManager)this.GetSystemService(WindowService);

        // A fixed requested orientation turns the device (a sensor one leaves it as it is held): the configuration
        // changes and the activity hears of it, as on a device.
        public ScreenOrientation RequestedOrientation
        {
            get => this.requestedOrientation;
            set
            {
                this.requestedOrientation = value;
                var configuration = this.Resources.Configuration;
                var orientation = value == ScreenOrientation.Portrait ? Orientation.Portrait
                    : value == ScreenOrientation.Landscape || value == ScreenOrientation.SensorLandscape ? Orientation.Landscape : configuration.Orientation;
                if (orientation != configuration.Orientation)
                {
                    configuration.Orientation = orientation;
                    this.OnConfigurationChanged(configuration);
                }
            }
        }

        // The intent that started the activity.
        public Intent Intent { get; set; }

        public void RunOnUiThread(Action action)
        {
            action();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnStart()
        {
            Application.Dispatch(c => c.OnActivityStarted(this));
        }

        protected virtual void OnResume()
        {
            Application.Dispatch(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPause()
        {
            Application.Dispatch(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application.Dispatch(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application.Dispatch(c => c.OnActivityDestroyed(this));
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        internal static void Create(Activity a, Bundle b) => a.OnCreate(b);

        internal static void Start(Activity a) => a.OnStart();

        internal static void Resume(Activity a) => a.OnResume();

        internal static void Pause(Activity a) => a.OnPause();

        internal static void Stop(Activity a) => a.OnStop();

        internal static void Destroy(Activity a) => a.OnDestroy();

        internal static void NewIntent(Activity a, Intent intent) => a.OnNewIntent(intent);
    }

    public class Instrumentation : Java.Lang.Object
    {
        public void CallApplicationOnCreate(Application app)
        {
            Looper.PrepareMainLooper();
            app.OnCreate();
        }

        public void CallActivityOnCreate(Activity activity, Bundle icicle) => Activity.Create(activity, icicle);

        public void CallActivityOnStart(Activity activity) => Activity.Start(activity);

        public void CallActivityOnResume(Activity activity)
        {
            Activity.Resume(activity);
            activity.OnWindowFocusChanged(true);
        }

        public void CallActivityOnPause(Activity activity)
        {
            activity.OnWindowFocusChanged(false);
            Activity.Pause(activity);
        }

        public void CallActivityOnStop(Activity activity) => Activity.Stop(activity);

        public void CallActivityOnDestroy(Activity activity) => Activity.Destroy(activity);

        // An intent for a running single-task activity, such as a link opened while the app runs.
        public void CallActivityOnNewIntent(Activity activity, Intent intent) => Activity.NewIntent(activity, intent);
    }

    public class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public Bundle Arguments { get; set; }
    }

    public class DialogFragment : Fragment
    {
        Dialog dialog;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog();

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            this.dialog = this.OnCreateDialog(this.Arguments);
            this.dialog.Cancelled = () => this.OnCancel(this.dialog);
            this.dialog.Show();
            return transaction.Commit();
        }

        public void DismissAllowingStateLoss()
        {
            this.dialog?.Dismiss();
            this.dialog = null;
        }
    }

    // A dialog on screen until dismissed; whoever drives the host finds it in Showing and answers or cancels it.
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        static readonly List<Dialog> ShowingDialogs = new List<Dialog>();

        public static event EventHandler<Dialog> DialogShown;

        public static Dialog[] Showing
        {
            get
            {
                lock (ShowingDialogs)
                {
                    return ShowingDialogs.ToArray();
                }
            }
        }

        public Window Window { get; } = new Window();

        public virtual string Title => null;

        public virtual string Text => null;

        internal Action Cancelled { get; set; }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public void Show()
        {
            lock (ShowingDialogs)
            {
                ShowingDialogs.Add(this);
            }

            Console.WriteLine("Dialog shown: " + this.Title + (string.IsNullOrEmpty(this.Text) ? string.Empty : " - " + this.Text));
            DialogShown?.Invoke(null, this);
        }

        public void Dismiss()
        {
            lock (ShowingDialogs)
            {
                ShowingDialogs.Remove(this);
            }
        }

        // As the back key or a touch outside does: the dialog goes and its owner is told it was cancelled.
        public void Cancel()
        {
            this.Dismiss();
            this.Cancelled?.Invoke();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        int commits;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(() => ++this.commits);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Func<int> commit;

        internal FragmentTransaction(Func<int> commit)
        {
            this.commit = commit;
        }

        public bool IsAddToBackStackAllowed => true;

        public FragmentTransaction AddToBackStack(string name) => this;

        public int Commit() => this.commit();
    }

    public class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            outInfo.TotalMem = 4L << 30;
            outInfo.AvailMem = outInfo.TotalMem - GC.GetTotalMemory(false);
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; internal set; }

            public long AvailMem { get; internal set; }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        CancelCurrent = 0x10000000
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent)
        {
            this.Intent = intent;
        }

        internal Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    public enum AlarmType
    {
        Rtc = 1
    }

    public class AlarmManager : Java.Lang.Object
    {
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Console.WriteLine("Alarm set: " + operation.Intent.Component?.Name + " at " + triggerAtMillis);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }

        public string Icon { get; set; }

        public string Label { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public bool MainLauncher { get; set; }

        public string Name { get; set; }

        public bool ResizeableActivity { get; set; }

        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            this.Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataHost { get; set; }

        public string DataScheme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}
