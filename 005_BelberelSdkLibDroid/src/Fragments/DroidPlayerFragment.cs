/*
 * The player container on the current activity: a frame over the app's content holding the layers of the player configuration, sized to the current state.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Plugin.CurrentActivity;

namespace Belberel.Sdk.Lib.Droid.Fragments
{
    public class DroidPlayerFragment : DroidPlayerContainer
    {
        private readonly Activity activity;

        public DroidPlayerFragment(IPlayerConfigurationFactory playerConfigurationFactory, IPlayerLayerConfigurationFactory playerLayerConfigurationFactory)
        {
            this.activity = CrossCurrentActivity.Current.Activity;
            this.frameLayout = new FrameLayout(this.activity);
            this.PlayerConfiguration = playerConfigurationFactory.PlayerConfiguration;
            this.PlayerLayersDictionary = playerLayerConfigurationFactory.PlayerLayerConfiguration.PlayerLayersDictionary;
            this.CurrentPlayerState = this.PlayerConfiguration.InitialPlayerStateName;
        }

        public override void ShowPlayer()
        {
            if (this.IsActive)
            {
                return;
            }

            this.IsActive = true;
            this.activity.RunOnUiThread(() =>
            {
                var measurements = this.PlayerConfiguration.PlayerStatesConfigurationDictionary[this.CurrentPlayerState].NativeMeasurements;
                this.frameLayout.LayoutParameters = new FrameLayout.LayoutParams((int)Math.Ceiling(measurements.Width), (int)Math.Ceiling(measurements.Height));
                foreach (var layer in this.PlayerLayersDictionary.Values.OfType<IDroidPlayerViewLayer>().Where(l => l.LayerView != null))
                {
                    this.frameLayout.AddView(layer.LayerView);
                }

                (this.activity.Window.DecorView as ViewGroup)?.AddView(this.frameLayout);
            });
        }

        public override void DestroyPlayer()
        {
            if (!this.IsActive)
            {
                return;
            }

            this.IsActive = false;
            this.activity.RunOnUiThread(() =>
            {
                this.frameLayout.RemoveAllViews();
                (this.frameLayout.Parent as ViewGroup)?.RemoveView(this.frameLayout);
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DestroyPlayer();
            }

            base.Dispose(disposing);
        }
    }
}
