/*
 * Breadcrumb category names for Sentry, one for each activity lifecycle callback plus the
 * trim-memory and low-memory events. They are string constants, so other code can tag breadcrumbs
 * with exactly the same text.
 */
namespace Dordenor.Sdk.Lib.Droid.Infrastructure
{
    public static class DroidConstants
    {
        public static class Sentry
        {
            public static class BreadcrumbCategories
            {
                public const string OnActivityCreated = "android.onactivitycreated";
                public const string OnActivityDestroyed = "android.Onactivitydestroyed";
                public const string OnActivityPaused = "android.onactivitypaused";
                public const string OnActivityResumed = "android.onactivityresumed";
                public const string OnActivitySaveInstanceState = "android.onactivitysaveinstancestate";
                public const string OnActivityStarted = "android.onactivitystarted";
                public const string OnActivityStopped = "android.onactivitystopped";
                public const string OnTrimMemory = "android.ontrimmemory";
                public const string OnLowMemory = "android.onlowmemory";
            }
        }
    }
}
