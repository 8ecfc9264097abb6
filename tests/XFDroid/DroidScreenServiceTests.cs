/*
 * The screen service DordenorSdkXFDroid registers acts on the current activity: locked orientation and full screen.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.AppStart;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Droid.AppStart;
using Jaldavel.Tests.Portable;
using Plugin.CurrentActivity;
using Xunit;

namespace Jaldavel.Tests.XFDroid
{
    [Collection("AppStart")]
    public class DroidScreenServiceTests
    {
        [Fact]
        public void LocksLandscapeAndGoesFullscreenOnCurrentActivity()
        {
            var activity = new Activity();
            var previous = CrossCurrentActivity.Current.Activity;
            CrossCurrentActivity.Current.Activity = activity;
            try
            {
                using (var container = PortableContainer.Build("en", b =>
                {
                    b.RegisterModule(new DordenorSdkXfModule());
                    b.RegisterModule(new DordenorSdkLibDroidModule());
                    b.RegisterModule(new DordenorSdkXfDroidModule());
                }))
                {
                    var screen = container.Resolve<IScreenService>();
                    screen.SetOrientationSensorLandscape();
                    screen.EnterFullscreenMode();
                }
            }
            finally
            {
                CrossCurrentActivity.Current.Activity = previous;
            }

            Assert.Equal(ScreenOrientation.SensorLandscape, activity.RequestedOrientation);
            var flags = (SystemUiFlags)activity.Window.DecorView.SystemUiVisibility;
            Assert.Equal(SystemUiFlags.Fullscreen | SystemUiFlags.HideNavigation, flags & (SystemUiFlags.Fullscreen | SystemUiFlags.HideNavigation));
        }
    }
}
