/*
 * Prepares the player configuration when the factory is constructed. The injected configuration
 * first configures its player states. Then each state gets native measurements computed from its
 * device-independent ones by the measurements calculator. Each layer inside that state gets the
 * same treatment when it has device-independent measurements. The finished configuration is
 * exposed through PlayerConfiguration, which PlayerLayerConfigurationFactory reads for visibility
 * and sizing.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerConfigurationFactory : IPlayerConfigurationFactory
    {
        private readonly IPlayerMeasurementsCalculator playerMeasurementsCalculator;

        public IPlayerConfiguration PlayerConfiguration { get; }

        public PlayerConfigurationFactory(IPlayerMeasurementsCalculator playerMeasurementsCalculator,
            IPlayerConfiguration playerConfiguration)
        {
            this.playerMeasurementsCalculator = playerMeasurementsCalculator;

            PlayerConfiguration = playerConfiguration;
            // States are configured before the measurement pass so that the pass walks the
            // configured states dictionary.
            PlayerConfiguration.ConfigurePlayerStates();

            CalculateNativePlayerMeasurements();
        }

        private void CalculateNativePlayerMeasurements()
        {
            foreach (var statePair in PlayerConfiguration.PlayerStatesConfigurationDictionary)
            {
                var value = statePair.Value;
                // State-level measurements are converted without a null check, unlike the layer
                // entries below.
                value.NativeMeasurements =
                    playerMeasurementsCalculator.GetNativeMeasurements(value.DeviceIndependentMeasurements);

                foreach (var layerPair in value.PlayerLayersConfigurationsDictionary)
                {
                    var playerLayerConfigurationValue = layerPair.Value;
                    // Layer entries that are null or have no device-independent measurements are
                    // skipped and keep whatever NativeMeasurements they already had.
                    if (playerLayerConfigurationValue?.DeviceIndependentMeasurements != null)
                    {
                        playerLayerConfigurationValue.NativeMeasurements =
                            this.playerMeasurementsCalculator.GetNativeMeasurements(playerLayerConfigurationValue
                                .DeviceIndependentMeasurements);
                    }
                }
            }
        }
    }
}
