/*
 * Configures the player's layers and keeps their visibility and size in step with a named player
 * state from the player configuration factory. At construction the layers are configured, then
 * enabled or disabled and measured for the initial state. A layer is enabled exactly when the
 * state's layer configuration dictionary contains its key. Measuring gives each enabled layer the
 * state's size, then overrides it with the layer's own size when the state's entry for that layer
 * has native measurements. The constructor sets visibility before measuring because measuring
 * skips layers whose IsEnabled is false.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerLayerConfigurationFactory : IPlayerLayerConfigurationFactory
    {
        private readonly IPlayerConfigurationFactory playerConfigurationFactory;

        public IPlayerLayerConfiguration PlayerLayerConfiguration { get; }

        public PlayerLayerConfigurationFactory(IPlayerLayerConfiguration playerLayerConfiguration,
                                               IPlayerConfigurationFactory playerConfigurationFactory)
        {
            this.playerConfigurationFactory = playerConfigurationFactory;
            PlayerLayerConfiguration = playerLayerConfiguration;
            PlayerLayerConfiguration.ConfigurePlayerLayers();

            SetLayerVisibility(this.playerConfigurationFactory.PlayerConfiguration.InitialPlayerStateName);
            MeasurePlayerLayers(this.playerConfigurationFactory.PlayerConfiguration.InitialPlayerStateName);
        }
        
        /// <summary>
        /// Null layers are skipped by the null-conditional calls, but each layer key is still
        /// checked against the state's configuration.
        /// </summary>
        public void SetLayerVisibility(string playerState)
        {
            foreach (var layerPair in PlayerLayerConfiguration.PlayerLayersDictionary)
            {
                var key = layerPair.Key;
                var layer = layerPair.Value;
                // Membership alone decides visibility; a layer whose entry has no measurements is
                // still enabled.
                if (playerConfigurationFactory.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerState].PlayerLayersConfigurationsDictionary.ContainsKey(key))
                {
                    layer?.Enable();
                }
                else
                {
                    layer?.Disable();
                }
            }
        }

        public void MeasurePlayerLayers(string playerState)
        {
            foreach (var layerPair in PlayerLayerConfiguration.PlayerLayersDictionary)
            {
                var key = layerPair.Key;
                var layer = layerPair.Value;
                // Disabled layers are not touched and keep their previous measurements.
                if (layer.IsEnabled)
                {
                    var nativeMeasurements = playerConfigurationFactory.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerState].NativeMeasurements;
                    var deviceIndependentMeasurements = playerConfigurationFactory.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerState].DeviceIndependentMeasurements;

                    // Fresh PlayerMeasurements objects copying only Width and Height are passed,
                    // so the layer never receives the state's own measurement instances; every
                    // enabled layer starts from the state's full size.
                    layer.SetMeasurements(new PlayerMeasurements
                    {
                        Width = deviceIndependentMeasurements.Width,
                        Height = deviceIndependentMeasurements.Height
                    }, new PlayerMeasurements
                    {
                        Width = nativeMeasurements.Width,
                        Height = nativeMeasurements.Height
                    });

                    // Example: a state of 360x640 with a layer entry whose native measurements are
                    // set gives the layer 360x640 first, then its own size; with no entry, or null
                    // native measurements, it keeps 360x640.
                    if (playerConfigurationFactory.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerState]
                            .PlayerLayersConfigurationsDictionary.ContainsKey(key) &&
                        playerConfigurationFactory.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerState]
                            .PlayerLayersConfigurationsDictionary[key].NativeMeasurements != null)
                    {
                        // PlayerConfigurationFactory computes native layer measurements only for
                        // entries that have device-independent ones, which is the pairing read
                        // here.
                        var nativeMeasurementsLayer = playerConfigurationFactory.PlayerConfiguration
                            .PlayerStatesConfigurationDictionary[playerState]
                            .PlayerLayersConfigurationsDictionary[key].NativeMeasurements;
                        var deviceIndependentMeasurementsLayer = playerConfigurationFactory.PlayerConfiguration
                            .PlayerStatesConfigurationDictionary[playerState]
                            .PlayerLayersConfigurationsDictionary[key].DeviceIndependentMeasurements;

                        // This second call replaces the state-sized values set just above, so the
                        // layer's own size wins.
                        layer.SetMeasurements(new PlayerMeasurements
                        {
                            Width = deviceIndependentMeasurementsLayer.Width,
                            Height = deviceIndependentMeasurementsLayer.Height
                        }, new PlayerMeasurements
                        {
                            Width = nativeMeasurementsLayer.Width,
                            Height = nativeMeasurementsLayer.Height
                        });
                    }
                }
            }
        }
    }
}
