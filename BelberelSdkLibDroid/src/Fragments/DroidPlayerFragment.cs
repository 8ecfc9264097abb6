/*
 * The player container on the current activity: a frame over the app's content holding the layers of the player configuration, sized to the current state.
 * It moves between states (window, full screen, floating) through the player transformer of its scope.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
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
        private readonly Lazy<IPlayerTransformer> playerTransformer;

        public DroidPlayerFragment(IPlayerConfigurationFactory playerConfigurationFactory, IPlayerLayerConfigurationFactory playerLayerConfigurationFactory, Lazy<IPlayerTransformer> playerTransformer)
        {
            this.activity = CrossCurrentActivity.Current.Activity;
            this.playerTransformer = playerTransformer;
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

        public override Task SetTransformAsync(string expectedPlayerState)
        {
            return this.playerTransformer.Value.SetTransformAsync(expectedPlayerState);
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
