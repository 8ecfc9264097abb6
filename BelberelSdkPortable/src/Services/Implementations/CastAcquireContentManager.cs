/*
 * Gets the DRM and stream data needed to cast a title. It requests acquire-content with the title
 * codename and the device key, then reads the first Widevine license entry and the MPEG-DASH URL
 * of the "main" media file, and records a breadcrumb with that URL. If the API answers with code
 * 9122, it sets an instance flag and calls itself once more; that second call registers the device
 * before asking again. The flag stays set on the instance until a later request succeeds. Null is
 * returned when registration fails or when the API reports an error that is not retried.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class CastAcquireContentManager : ICastAcquireContentManager
    {
        protected readonly IResponseHandler responseHandler;

        protected readonly IPlayerApiService playerApiService;

        protected readonly IPlayerErrorHandler playerErrorHandler;

        protected readonly IDevicesService devicesService;

        protected readonly ISentryClient sentryClient;

        /// <summary>
        /// While true, the next call registers the device before requesting; a successful response
        /// clears it, and a failure leaves it set for later calls.
        /// </summary>
        protected bool shouldRepeatRequestFromInvalidDeviceKeyError = false;

        public CastAcquireContentManager(
            IResponseHandler responseHandler,
            IPlayerApiService playerApiService,
            IPlayerErrorHandler playerErrorHandler,
            IDevicesService devicesService,
            ISentryClient sentryClient)
        {
            this.responseHandler = responseHandler;
            this.playerApiService = playerApiService;
            this.playerErrorHandler = playerErrorHandler;
            this.devicesService = devicesService;
            this.sentryClient = sentryClient;
        }

        public async Task<CastDrmData> CallCastAcquireContentAsync(string codename)
        {
            CastDrmData castDrmData = null;

            // Short-circuits, so registration runs only when the flag is set.
            bool successfulRegister = !shouldRepeatRequestFromInvalidDeviceKeyError || await devicesService.RegisterDeviceAsync();

            // A failed registration returns null without making a request.
            if (successfulRegister is false)
            {
                return castDrmData;
            }

            var response = await playerApiService.AcquireContentAsync(new AcquireContentV2Args
            {
                Id = new ExternalEntityIdentifier
                {
                    Codename = codename
                },
                DeviceKey = devicesService.DeviceId
            });

            await responseHandler.HandleAsync(response,
                apiSuccessAction: async () =>
                {
                    shouldRepeatRequestFromInvalidDeviceKeyError = false;
                    castDrmData = ParseAcquireContentResponse(response.ApiResponse);
                },
                apiErrorAction: async () =>
                {
                    var errorCode = 0;

                    if (response.ApiResponse != null && response.ApiResponse.Result != null)
                    {
                        errorCode = response.ApiResponse.Result.Code;
                    }

                    // The description gets the code appended when there is one: code 9122 gives
                    // the formatted text plus " (9122)", while code 0 gets no suffix.
                    var errorDescription = playerErrorHandler.FormatApiErrorString(errorCode) + (errorCode != 0 ? $" ({errorCode})" : string.Empty);

                    // Retries at most once: the retry runs with the flag already set, so a second
                    // 9122 falls through to the error handler instead of calling again.
                    if (errorCode == 9122 && !shouldRepeatRequestFromInvalidDeviceKeyError)
                    {
                        shouldRepeatRequestFromInvalidDeviceKeyError = true;
                        castDrmData = await CallCastAcquireContentAsync(codename);
                    }
                    else
                    {
                        await playerErrorHandler.HandleErrorAsync(PlayerError.CommunicationError,
                            errorDescription);
                    }
                });

            return castDrmData;
        }

        /// <summary>
        /// Fields with no matching DRM entry or DASH format stay unset in the result.
        /// </summary>
        private CastDrmData ParseAcquireContentResponse(AcquireContentResponseV2 response)
        {
            var returnValue = new CastDrmData();

            var drm = response.DrmInfo?.FirstOrDefault(d => d.DrmSystem == DrmSystemType.Widevine);
            if (drm != null)
            {
                returnValue.WidevineLicenseUrl = drm.LicenseServerUrl;
                returnValue.WidevineCustomData = drm.DrmChallengeCustomData;
            }

            // Takes the first media file whose role codename is "main", then its first MPEG-DASH
            // format.
            var mainMediaRoleFile = response.MediaFiles.FirstOrDefault(mf => mf.RoleCodename == "main");
            var mpegDashMediaFormat = mainMediaRoleFile?.Formats?.FirstOrDefault(mp => mp.Type == MediaFileFormatType.MpegDash);
            if (mpegDashMediaFormat != null)
            {
                returnValue.MpegDashUrl = mpegDashMediaFormat.Url;
            }

            // Records the DASH URL and whether the response carried a Cap block.
            sentryClient.AddTrail(new Breadcrumb("player.cast.ac")
            {
                Level = BreadcrumbLevel.Info,
                Data = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "dash_url", returnValue.MpegDashUrl },
                    { "cap_enabled", (response.Cap != null).ToString() }
                }
            });

            return returnValue;
        }

    }
}
