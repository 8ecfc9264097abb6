/*
 * Requests playback rights for a content codename from the player API, then either sets up
 * playback or handles the error. CallAcquireContentAsync builds the request from the device id and
 * any stored transaction item id. It then gives the response handler two callbacks. The success
 * path parses the response, checks the CAP signature unless access is free, and passes the
 * playback data to the caller. The error path turns the result code into a blackout message, a
 * session-limit callback, a single retry, or a player error. The
 * shouldRepeatRequestFromInvalidDeviceKeyError flag carries across calls: once set, the next call
 * registers the device first, and a successful response clears it.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Portable.Services.Implementations;
using Dordenor.ContentAccessProvider.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Sentry;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Video.Contracts;
using System;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class AcquireContentManager : IAcquireContentManager
    {
        protected readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        protected readonly IAudioManager audioManager;
        protected readonly IAcquireContentParser acquireContentParser;
        protected readonly IBlockedAuditionOnPlayerManager blockedAuditionOnPlayerManager;
        protected readonly ICapService capService;
        protected readonly IDevicesService devicesService;
        protected readonly IPlayerApiService playerApiService;
        protected readonly IPlayerErrorHandler playerErrorHandler;
        protected readonly IPlayerManagerService playerManagerService;
        protected readonly IPlayerLogic playerLogic;
        protected readonly IResponseHandler responseHandler;
        protected readonly ISubtitlesManager subtitlesManager;
        protected readonly ISentryClient sentryClient;
        protected readonly DrmDescription drmDescription;

        /// <summary>
        /// Set when an error with code 9122 triggers a retry, and cleared only by a successful
        /// response. While it is set, every call re-registers the device before requesting. A
        /// second 9122 then goes to the player error handler instead of retrying again.
        /// </summary>
        protected bool shouldRepeatRequestFromInvalidDeviceKeyError;

        public AcquireContentManager(
            IAppDataContainer<BelberelSdkAppData> appDataContainer,
            IAudioManager audioManager,
            IAcquireContentParser acquireContentParser,
            IBlockedAuditionOnPlayerManager blockedAuditionOnPlayerManager,
            ICapService capService,
            IDevicesService devicesService,
            IPlayerApiService playerApiService,
            IPlayerErrorHandler playerErrorHandler,
            IPlayerManagerService playerManagerService,
            IPlayerLogic playerLogic,
            IResponseHandler responseHandler,
            ISentryClient sentryClient
            )
        {
            this.appDataContainer = appDataContainer;
            this.audioManager = audioManager;
            this.acquireContentParser = acquireContentParser;
            this.blockedAuditionOnPlayerManager = blockedAuditionOnPlayerManager;
            this.capService = capService;
            this.devicesService = devicesService;
            this.playerApiService = playerApiService;
            this.playerErrorHandler = playerErrorHandler;
            this.playerManagerService = playerManagerService;
            this.playerLogic = playerLogic;
            this.responseHandler = responseHandler;
            this.sentryClient = sentryClient;

            // The subtitles manager is not injected but resolved from the player manager service,
            // so that service must already be able to supply it when this manager is built.
            subtitlesManager = this.playerManagerService.Resolve<ISubtitlesManager>();
        }

        public async Task CallAcquireContentAsync(
            string codename,
            bool isLive,
            Func<Task> httpErrorHandler,
            Func<PlaybackData, Task> successHandler,
            Func<string, Task> capSessionLimitHandler,
            bool isFreeAccess)
        {
            // If device registration fails the call returns without invoking any handler, unless
            // access is free, in which case the request goes ahead regardless.
            if (shouldRepeatRequestFromInvalidDeviceKeyError)
            {
                var registerDeviceResult = await devicesService.RegisterDeviceAsync();

                if (!isFreeAccess && !registerDeviceResult)
                {
                    return;
                }
            }

            var request = new AcquireContentV2Args
            {
                Id = new Dordenor.Common.ExternalEntityIdentifier { Codename = codename },
                DeviceKey = devicesService.DeviceId
            };

            // Only a stored, positive transaction id for this codename is sent; a missing entry or
            // a value of zero or less sends null.
            if (appDataContainer.Data.TransationItemIds.TryGetValue(codename, out var transactionId) && transactionId > 0)
            {
                request.TransactionItemId = transactionId;
            }
            else
            {
                request.TransactionItemId = null;
            } 

            var response = await playerApiService.AcquireContentAsync(request);
            await responseHandler.HandleAsync(response,
                // IF OK
                async () =>
                {
                    sentryClient.AddTrail(new Breadcrumb("player.ac")
                    {
                        Level = BreadcrumbLevel.Info
                    });
                    // Clearing the flag here ends the retry cycle, so later calls skip device
                    // registration.
                    shouldRepeatRequestFromInvalidDeviceKeyError = false;
                    var playbackData = await acquireContentParser.ParseAcquireContentAsync(response.ApiResponse);
                    if (!isFreeAccess)
                    {
                        // For paid access, a failed signature check reports CapInitError and
                        // returns before subtitles, audio or the success handler are touched, so
                        // no playback starts.
                        var capVerification = capService.VerifyAcquireContentSignature(response.ApiResponse);
                        if (!capVerification)
                        {
                            await playerErrorHandler.HandleErrorAsync(PlayerError.CapInitError, playerErrorHandler.FormatErrorString(PlayerError.CapInitError, "sdk.capInitError"));
                            return;
                        }
                        // The blocked-audition message is hidden only after the signature passes,
                        // and then the CAP manager is set up with this response's session info.
                        blockedAuditionOnPlayerManager.HideMessageOnPlayer();
                        SetupCapManager(response.ApiResponse.Cap, isLive);
                    }
                    // While the app is sleeping the parsed data is dropped: defaults are not
                    // applied and the success handler is not called, and the check after
                    // HandleAsync calls httpErrorHandler instead.
                    if (!StateManager.IsSleeping)
                    {
                        subtitlesManager.SetDefaultSubtitles(response.ApiResponse.AdditionalInfo);
                        audioManager.SetDefaultAudio(response.ApiResponse.AdditionalInfo);
                        await successHandler(playbackData);
                    }
                },
                // IF ERR
                async () =>
                {
                    // Code stays 0 when the response or its result is missing. Code 0 produces a
                    // message with no numeric suffix, while 9811, for example, gives the formatted
                    // text followed by a space and (9811).
                    int code = 0;
                    if (response.ApiResponse != null && response.ApiResponse.Result != null)
                    {
                        code = response.ApiResponse.Result.Code;
                    }

                    // Code 9506 only shows the isBlackouted message on the player and raises no
                    // player error.
                    if (code == 9506)
                    {
                        blockedAuditionOnPlayerManager.ShowMessageOnPlayer("isBlackouted");
                    }
                    else
                    {
                        var message = playerErrorHandler.FormatApiErrorString(code) + (code == 0 ? String.Empty : String.Format(" ({0})", code));

                        if (code == 9811)
                        {
                            await capSessionLimitHandler(message);
                        }
                        else if (code == 9122 && !shouldRepeatRequestFromInvalidDeviceKeyError)
                        {
                            // The flag is set before recursing so the nested call registers the
                            // device first, and a second 9122 in that call is reported instead of
                            // looping.
                            shouldRepeatRequestFromInvalidDeviceKeyError = true;
                            await CallAcquireContentAsync(codename, isLive, httpErrorHandler, successHandler, capSessionLimitHandler, isFreeAccess);
                        }
                        else
                        {
                            await playerErrorHandler.HandleErrorAsync(PlayerError.GetAcquireContentDataApiError, message);
                        }
                    }
                }
            );
            // httpErrorHandler runs when the app is sleeping or the transport status is nonzero,
            // but not while the retry flag is still set after this call's handling.
            if (StateManager.IsSleeping || (response.StatusCode != 0 && !shouldRepeatRequestFromInvalidDeviceKeyError))
                await httpErrorHandler();
        }

        private void SetupCapManager(CAPSessionInfo capSessionInfo, bool isLive)
        {
            // The progress callback gives CAP the current position as an int for on-demand content
            // and -1 for live streams.
            capService.SetupCapManager(
                    capSessionInfo,
                    playerErrorHandler.HandleErrorAsync,
                    () => !isLive ? Convert.ToInt32(playerLogic.GetProgress()) : -1
                );
        }
    }
}
