/*
 * Registers or clears this device's push token with the device API, using the OneSignal user id as
 * the token and the device id as the key.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Devices.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    /// <inheritdoc/>
    public class BelberelPushRegistration : IBelberelPushRegistration
    {
        private readonly ITokenManager tokenManager;
        private readonly IOneSignalService oneSignalService;
        private readonly IDeviceApiService deviceApiService;
        private readonly IDevicesService devicesService;

        /// <inheritdoc/>
        public BelberelPushRegistration
            (ITokenManager tokenManager,
             IOneSignalService oneSignalService,
             IDeviceApiService deviceApiService,
             IDevicesService devicesService)
        {
            this.tokenManager = tokenManager;
            this.oneSignalService = oneSignalService;
            this.deviceApiService = deviceApiService;
            this.devicesService = devicesService;
        }

        /// <inheritdoc/>
        public async Task RegisterForPushAsync()
        {
            // Registration does nothing, and reports nothing, unless OneSignal is registered and
            // the token is currently valid.
            if (!oneSignalService.IsRegistered || tokenManager.TokenValidity != TokenValidity.Valid)
            {
                return;
            }
            // The OneSignal UserId is sent as the push token for this device's key.
            await deviceApiService.SetPushTokenAsync(new SetPushTokenArgs()
            {
                DeviceKey = devicesService.DeviceId,
                PushToken = oneSignalService.UserId
            });
        }

        /// <inheritdoc/>
        public async Task UnregisterFromPushAsync()
        {
            // Unregistering sends a null push token with no registration or token check, so it is
            // attempted in any state.
            await deviceApiService.SetPushTokenAsync(new SetPushTokenArgs()
            {
                DeviceKey = devicesService.DeviceId,
                PushToken = null
            });
        }
    }
}
