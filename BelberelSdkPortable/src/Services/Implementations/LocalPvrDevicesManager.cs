/*
 * Caches the list of local PVR devices fetched from the PVR API. The first call, or a forced
 * reload, fetches the list, and later calls return the cached list. ClearLocalPvrDevices empties
 * the cache so the next call fetches again.
 */
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Devices.Messages;
using Belberel.Sdk.Abstractions.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class LocalPvrDevicesManager : ILocalPvrDevicesManager
	{
		/// <summary>
		/// Null means not loaded yet, or cleared.
		/// </summary>
		IList<DeviceResult> localPvrDevices;

		private readonly IPvrApiService pvrApiService;
		private readonly IResponseHandler responseHandler;

		public LocalPvrDevicesManager(IPvrApiService pvrApiService, IResponseHandler responseHandler)
		{
			this.pvrApiService = pvrApiService;
			this.responseHandler = responseHandler;
		}

		public void ClearLocalPvrDevices()
		{
			localPvrDevices = null;
		}

		public async Task<IList<DeviceResult>> GetLocalPvrDevicesAsync(bool forceReload)
		{
			if(localPvrDevices == null || forceReload)
			{
				var response = await pvrApiService.GetLocalPvrDevicesAsync(new Dordenor.Video.Pvr.Messages.GetLocalPvrDevicesArgs());
				// The list is stored only inside the callback given to the response handler. If
				// that callback does not run, the previously cached value (possibly null) is
				// returned.
				await responseHandler.HandleAsync(response, () =>
				{
					localPvrDevices = response.ApiResponse.Devices;
				});
			}
			return localPvrDevices;
		}
	}
}
