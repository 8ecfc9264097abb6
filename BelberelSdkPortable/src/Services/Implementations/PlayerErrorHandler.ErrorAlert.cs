/*
 * The player error alert: the message comes with the error, from the playback error, or from the key of the error kind.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public partial class PlayerErrorHandler
    {
        private static readonly Dictionary<PlayerError, string> errorStringsKeys = new Dictionary<PlayerError, string>
        {
            { PlayerError.CapInitError, "sdk.capInitError" },
            { PlayerError.CapMaxStreamsReachedError, "sdk.cap_session_limit_exceeded" },
            { PlayerError.CapResponsePlaybackConcurrency, "sdk.cap_session_limit_exceeded" },
            { PlayerError.MaximumSessionsLimitForContent, "sdk.cap_session_limit_exceeded" },
            { PlayerError.CapNotResponding, "sdk.noInternetConnection" },
            { PlayerError.CommunicationError, "sdk.apiError" },
            { PlayerError.GetAcquireContentDataApiError, "sdk.apiError" },
            { PlayerError.ApiError, "sdk.apiError" },
            { PlayerError.Blackouted, "sdk.blackouted" },
            { PlayerError.IpRestricted, "sdk.ipRestricted" },
            { PlayerError.RootedDevice, "sdk.rootedDevice" },
            { PlayerError.NotAllowedDevice, "sdk.rootedDevice" },
            { PlayerError.SessionRevoked, "sdk.sessionRevoked" },
            { PlayerError.NoMediaUrl, "sdk.streamNotFound" },
            { PlayerError.StreamNotFound, "sdk.streamNotFound" }
        };

        public async Task HandleErrorAsync(PlayerError playerErrorType, object dataObject)
        {
            this.ActionOnError?.Invoke();

            string message;
            switch (dataObject)
            {
                case string text when !string.IsNullOrWhiteSpace(text):
                    message = text;
                    break;
                case PlaybackError playbackError when !string.IsNullOrWhiteSpace(playbackError.Message):
                    message = playbackError.Message;
                    break;
                default:
                    message = this.BuildErrorMessage(playerErrorType, errorStringsKeys.TryGetValue(playerErrorType, out var key) ? key : "sdk.playbackError");
                    break;
            }

            this.sentryClient.AddTrail(new Breadcrumb("player.error")
            {
                Level = BreadcrumbLevel.Error,
                Message = $"{playerErrorType}: {message}"
            });

            if (dataObject is PlaybackError error && error.Exception != null)
            {
                await this.sentryClient.CaptureAsync(new SentryEvent(error.Exception, ErrorLevel.Error));
            }

            if (this.externalLinksService != null)
            {
                if (!await this.alertService.DisplayAlertAsync(this.appSettings.AppName, message, this.stringsService.Format("sdk.ok"), this.stringsService.Format("sdk.help")))
                {
                    this.externalLinksService.OpenFaq();
                }
            }
            else
            {
                await this.alertService.DisplayAlertAsync(this.appSettings.AppName, message, this.stringsService.Format("sdk.ok"));
            }

            if (this.OnErrorAlertClosed != null)
            {
                await this.OnErrorAlertClosed();
            }
        }
    }
}
