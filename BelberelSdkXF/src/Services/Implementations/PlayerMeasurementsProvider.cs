/*
 * Looks up named container views on the current page, reports their sizes, and resizes them,
 * passing the actual measuring to the injected device provider. The first time a given name is
 * resized, its size before the change is recorded so that a later reset can restore it. A reset
 * for a name that was never resized does nothing. Scaled measurements keep the container's
 * position, rotation and width, and replace the height with a 16:9 value.
 */
using System.Collections.Generic;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Services.Implementations
{
    public class PlayerMeasurementsProvider : IPlayerMeasurementsProvider
    {
        private readonly IDeviceXFMeasurementsProvider deviceMeasurementsProvider;
        private readonly INavigationService navigationService;

        /// <summary>
        /// Keyed by container name, this holds the size a container had before its first resize.
        /// Entries are only ever added, never overwritten or removed.
        /// </summary>
        private readonly IDictionary<string, PlayerMeasurements> originalContainerMeasurements =
            new Dictionary<string, PlayerMeasurements>();

        public PlayerMeasurementsProvider(
            IDeviceXFMeasurementsProvider deviceMeasurementsProvider,
            INavigationService navigationService)
        {
            this.deviceMeasurementsProvider = deviceMeasurementsProvider;
            this.navigationService = navigationService;
        }

        public PlayerMeasurements GetDeviceMeasurements()
        {
            return deviceMeasurementsProvider.GetDeviceMeasurements();
        }

        public PlayerMeasurements GetRealDeviceMeasurements()
        {
            return deviceMeasurementsProvider.GetRealDeviceMeasurements();
        }

        public PlayerMeasurements GetContainerMeasurements(string containerName)
        {
            var container = navigationService.CurrentPage?.FindByName<View>(containerName);
            // A missing current page or a missing named view gives a default PlayerMeasurements
            // rather than null.
            return container == null ? new PlayerMeasurements() : deviceMeasurementsProvider.GetContainerMeasurements(container);
        }

        public PlayerMeasurements GetScaledContainerMeasurements(string containerName)
        {
            var containerMeasurents = GetContainerMeasurements(containerName);
            // The height is derived from the width at a 16:9 ratio; for example, width 320 gives
            // 320 * 9 / 16 = 180. The container's measured height is ignored.
            return new PlayerMeasurements
            {
                Left = containerMeasurents.Left,
                Top = containerMeasurents.Top,
                Rotation = containerMeasurents.Rotation,
                Width = containerMeasurents.Width,
                Height = (containerMeasurents.Width * 9d / 16d)
            };
        }

        public void SetContainerMeasurements(string containerName, PlayerMeasurements measurements)
        {
            var container = navigationService.CurrentPage?.FindByName<View>(containerName);
            if (container == null)
            {
                return;
            }

            // The container is measured before WidthRequest and HeightRequest change, so the value
            // recorded is its size before the resize.
            var originalMeasurements = deviceMeasurementsProvider.GetContainerMeasurements(container);
            // Only the first Set for a name is recorded, so repeated resizes still restore to the
            // very first size.
            if (!originalContainerMeasurements.ContainsKey(containerName))
            {
                originalContainerMeasurements.Add(containerName, originalMeasurements);
            }

            container.WidthRequest = measurements.Width;
            container.HeightRequest = measurements.Height;
        }

        public void ResetContainerMeasurements(string containerName)
        {
            View container = null;
            try
            {
                // An InvalidOperationException from the lookup is swallowed and handled the same
                // as a missing container.
                container = navigationService.CurrentPage?.FindByName<View>(containerName);
            }
            catch (System.InvalidOperationException)
            {

            }
            if (container == null)
            {
                return;
            }

            // Without an earlier Set for this name, there is no record and the container is left
            // as it is.
            if (originalContainerMeasurements.ContainsKey(containerName))
            {
                var playerMeasurements = originalContainerMeasurements[containerName];
                container.WidthRequest = playerMeasurements.Width;
                container.HeightRequest = playerMeasurements.Height;
            }
        }
    }
}
