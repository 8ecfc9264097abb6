/*
 * Android application base: tracks the current activity, puts the Dordenor Android modules in the start-up list and leaves activity and memory breadcrumbs.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Dordenor.Sdk.Lib.Droid.AppStart;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Sentry.Utilities;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Droid.AppStart;
using Plugin.CurrentActivity;
using Categories = Dordenor.Sdk.Lib.Droid.Infrastructure.DroidConstants.Sentry.BreadcrumbCategories;

namespace Dordenor.Sdk.XF.Droid
{
    public class DordenorSdkXfDroidApp : Application, Application.IActivityLifecycleCallbacks
    {
        public DordenorSdkXfDroidApp(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            CrossCurrentActivity.Current.Init(this);
            this.RegisterActivityLifecycleCallbacks(this);

            BootstrapXF.PlatformModules.Add(new DordenorSdkLibDroidModule());
            BootstrapXF.PlatformModules.Add(new DordenorSdkXfDroidModule());
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            this.LogBreadcrumb(Categories.OnLowMemory, null, BreadcrumbLevel.Warning);
        }

        public override void OnTrimMemory(TrimMemory level)
        {
            base.OnTrimMemory(level);
            this.LogBreadcrumb(Categories.OnTrimMemory, level.ToString(), BreadcrumbLevel.Warning);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => this.LogBreadcrumb(Categories.OnActivityCreated, activity);

        public void OnActivityStarted(Activity activity) => this.LogBreadcrumb(Categories.OnActivityStarted, activity);

        public void OnActivityResumed(Activity activity) => this.LogBreadcrumb(Categories.OnActivityResumed, activity);

        public void OnActivityPaused(Activity activity) => this.LogBreadcrumb(Categories.OnActivityPaused, activity);

        public void OnActivityStopped(Activity activity) => this.LogBreadcrumb(Categories.OnActivityStopped, activity);

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) => this.LogBreadcrumb(Categories.OnActivitySaveInstanceState, activity);

        public void OnActivityDestroyed(Activity activity) => this.LogBreadcrumb(Categories.OnActivityDestroyed, activity);

        private void LogBreadcrumb(string category, Activity activity)
        {
            this.LogBreadcrumb(category, activity?.GetType().Name, BreadcrumbLevel.Info);
        }

        private void LogBreadcrumb(string category, string message, BreadcrumbLevel level)
        {
            BreadcrumbUtil.LogBreadcrumb(new Breadcrumb(category) { Message = message, Level = level });
        }
    }
}
