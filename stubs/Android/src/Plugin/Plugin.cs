// Stand-in for the Plugin.CurrentActivity and Plugin.IsRooted packages (Android builds).
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : Java.Lang.Object, ICurrentActivity, Application.IActivityLifecycleCallbacks
        {
            public Activity Activity { get; set; }

            public void Init(Application application) => application.RegisterActivityLifecycleCallbacks(this);

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => this.Activity = activity;

            public void OnActivityStarted(Activity activity) => this.Activity = activity;

            public void OnActivityResumed(Activity activity) => this.Activity = activity;

            public void OnActivityPaused(Activity activity)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
                if (this.Activity == activity)
                {
                    this.Activity = null;
                }
            }
        }
    }
}

namespace Plugin.IsRooted
{
    public class Root
    {
        public bool IsDeviceRooted(bool checkSU, bool checkMagisk, bool checkTestKeys, bool checkPermissiveSelinux, Android.Content.Context context) => false;
    }
}
