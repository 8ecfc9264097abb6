/*
 * Restarts the app by scheduling the splash activity to launch shortly afterwards through
 * AlarmManager, then closing the process through the injected system service.
 */
using Android.App;
using Android.Content;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.Services;
using Java.Lang;
using Plugin.CurrentActivity;
using System;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidRestartAppService : IRestartAppService
    {
        public DroidRestartAppService(Type splashActivityType , ISystemService systemService)
        {
            this.splashActivityType = splashActivityType;
            this.systemService = systemService;
        }

        private readonly ISystemService systemService;
        private readonly Type splashActivityType;

        public void RestartApp()
        {
            var currentActivity = CrossCurrentActivity.Current.Activity;
            Intent intent = new Intent(currentActivity, splashActivityType);
            int pendingIntentId = 123456;
            // CancelCurrent replaces any earlier pending intent with the same id, so repeated
            // restarts schedule just one launch.
            PendingIntent pendingIntent = PendingIntent.GetActivity(currentActivity, pendingIntentId, intent, PendingIntentFlags.CancelCurrent);
            if (currentActivity.GetSystemService(Context.AlarmService) is AlarmManager mgr)
            {
                // Fires 100 ms after now on wall-clock time; if no alarm manager is obtained, the
                // app still closes without a relaunch.
                mgr.Set(AlarmType.Rtc, JavaSystem.CurrentTimeMillis() + 100, pendingIntent);
            }
            systemService.CloseApp();
        }
    }
}
