/*
 * Screen control on the current activity: requested orientation, immersive full screen, keep-screen-on, and orientation changes passed on by the activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Provider;
using Android.Views;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.XF.Droid.Infrastructure;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.XF.Droid.Services.Implementations
{
    public class DroidScreenService : IScreenService
    {
        private const SystemUiFlags FullscreenFlags = SystemUiFlags.Fullscreen | SystemUiFlags.HideNavigation | SystemUiFlags.ImmersiveSticky
                                                      | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen | SystemUiFlags.LayoutHideNavigation;

        private PageOrientation? lastOrientation;

        public event EventHandler<PageOrientationEventArgs> OnOrientationChanged;

        public bool IsAutoRotationEnabled
        {
            get
            {
                var activity = CrossCurrentActivity.Current.Activity;
                return activity != null && Settings.System.GetInt(activity.ContentResolver, Settings.System.AccelerometerRotation, 0) == 1;
            }
        }

        public void EnterFullscreenMode()
        {
            this.OnActivity(activity => activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)FullscreenFlags);
        }

        public PageOrientation GetOrientation()
        {
            return DroidUtils.GetPageOrientation((CrossCurrentActivity.Current.Activity?.Resources ?? Resources.System).Configuration);
        }

        public void KeepScreenOn(bool keepScreenOn)
        {
            this.OnActivity(activity =>
            {
                if (keepScreenOn)
                {
                    activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                }
                else
                {
                    activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
                }
            });
        }

        public void RevertDefaultUiVisibility()
        {
            this.OnActivity(activity => activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible);
        }

        public void SetOrientationPortrait()
        {
            this.OnActivity(activity => activity.RequestedOrientation = ScreenOrientation.Portrait);
        }

        public void SetOrientationSensor()
        {
            this.OnActivity(activity => activity.RequestedOrientation = ScreenOrientation.Sensor);
        }

        public void SetOrientationSensorLandscape()
        {
            this.OnActivity(activity => activity.RequestedOrientation = ScreenOrientation.SensorLandscape);
        }

        public void NotifyOrientationChanged(PageOrientation orientation)
        {
            if (this.lastOrientation == orientation)
            {
                return;
            }

            this.lastOrientation = orientation;
            this.OnOrientationChanged?.Invoke(this, new PageOrientationEventArgs(orientation));
        }

        private void OnActivity(Action<Activity> action)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            activity?.RunOnUiThread(() => action(activity));
        }
    }
}
