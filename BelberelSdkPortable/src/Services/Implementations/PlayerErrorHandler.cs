/*
 * Turns player and API errors into localized messages and alert dialogs. Message text comes from
 * the strings service by key, and player-error messages get an error-code suffix from StringsUtil.
 * Both HandleCustomErrorAsync overloads follow one sequence: fire ActionOnError, show a two-button
 * alert, run the callback for the chosen button, then await OnErrorAlertClosed. Callers set those
 * two public hooks to react just before the alert opens and after it has been handled.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public partial class PlayerErrorHandler : IPlayerErrorHandler
    {
        private readonly IStringsService stringsService;
        private readonly ISentryClient sentryClient;
        private readonly AppSettings appSettings;
        private readonly IAlertService alertService;
        private readonly IExternalLinksService externalLinksService;

        /// <summary>
        /// Invoked synchronously at the start of each HandleCustomErrorAsync call, before the alert
        /// is shown; when null nothing runs.
        /// </summary>
        public Action ActionOnError { get; set; } = null;
        
        /// <summary>
        /// Awaited only after the chosen button's callback has completed, in both
        /// HandleCustomErrorAsync overloads.
        /// </summary>
        public Func<Task> OnErrorAlertClosed { get; set; } = null;

        /// <summary>
        /// Maps API error codes to string keys that replace the generic sdk.apiError text; codes
        /// not listed here fall back to the generic message.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, string> apiErrorDictionary =
            new System.Collections.Generic.Dictionary<int, string>
            {
                {9811,
                    "sdk.cap_session_limit_exceeded"}
            };

        public PlayerErrorHandler(IStringsService stringsService,
                                  ISentryClient sentryClient,
                                  ILifetimeScope scope,
                                  AppSettings appSettings,
                                  IAlertService alertService,
                                  IExternalLinksService externalLinksService)
        {
            this.stringsService = stringsService;
            this.sentryClient = sentryClient;
            this.appSettings = appSettings;
            this.alertService = alertService;
            // The field is filled from the lifetime scope with ResolveOptional, which returns null
            // when IExternalLinksService has no registration, so this field may be null.
            this.externalLinksService = scope.ResolveOptional<IExternalLinksService>();
        }

        public string FormatApiErrorString(int errorCode)
        {
            // The generic text is formatted first and replaced only on a dictionary hit; for
            // example, 9811 yields the text for its mapped key, while any other code yields the
            // generic text.
            var returnString = this.stringsService.Format("sdk.apiError");

            if (this.apiErrorDictionary.TryGetValue(errorCode, out var stringKey))
            {
                returnString = this.stringsService.Format(stringKey);
            }

            return returnString;
        }

        public string FormatErrorString(PlayerError playerError,
                                        string key)
        {
            return this.FormatErrorString(playerError, key, null);
        }

        public string FormatErrorString(PlayerError playerError,
                                        string key,
                                        object formatData)
        {
            // The localized text comes first, followed by the error-code suffix built from
            // playerError; formatData is passed through to the strings service and is null when
            // the two-argument overload is used.
            return this.stringsService.Format(key, formatData) + StringsUtil.BuildErrorCodeString(playerError);
        }

        public async Task HandleCustomErrorAsync(string errorMessage,
                                                 string okButtonKey,
                                                 string cancelButtonKey,
                                                 Func<Task> okActionAsync,
                                                 Func<Task> cancelActionAsync,
                                                 string titleKey = null)
        {
            this.ActionOnError?.Invoke();

            // A null or empty titleKey falls back to the configured app name as the alert title.
            var title = !string.IsNullOrEmpty(titleKey) ? this.stringsService.Format(titleKey) : this.appSettings.AppName;

            // A true result from DisplayAlertAsync is taken as the OK button; any other result
            // runs the cancel path.
            if (await this.alertService.DisplayAlertAsync(title, errorMessage,
                this.stringsService.Format(okButtonKey),
                this.stringsService.Format(cancelButtonKey)))
            {
                // A null callback is simply skipped, and OnErrorAlertClosed still runs afterwards.
                if (okActionAsync != null)
                {
                    await okActionAsync();
                }
            }
            else
            {
                if (cancelActionAsync != null)
                {
                    await cancelActionAsync();
                }
            }

            if (this.OnErrorAlertClosed != null)
            {
                await this.OnErrorAlertClosed();
            }
        }

        /// <summary>
        /// Same flow as the overload above, but the button callbacks are synchronous Actions
        /// invoked without awaiting.
        /// </summary>
        public async Task HandleCustomErrorAsync(string errorMessage,
                                                 string okButtonKey,
                                                 string cancelButtonKey,
                                                 Action okAction,
                                                 Action cancelAction,
                                                 string titleKey = null)
        {
            this.ActionOnError?.Invoke();

            var title = !string.IsNullOrEmpty(titleKey) ? this.stringsService.Format(titleKey) : this.appSettings.AppName;

            if (await this.alertService.DisplayAlertAsync(title, errorMessage,
                this.stringsService.Format(okButtonKey),
                this.stringsService.Format(cancelButtonKey)))
            {
                okAction?.Invoke();
            }
            else
            {
                cancelAction?.Invoke();
            }

            if (this.OnErrorAlertClosed != null)
            {
                await this.OnErrorAlertClosed();
            }
        }

        public async Task HandleErrorAsync(PlayerError playerErrorType)
        {
            // Delegates to the two-argument overload with null as the second argument.
            await this.HandleErrorAsync(playerErrorType, null);
        }

        /// <summary>
        /// Same composition as FormatErrorString without format data: localized text followed by
        /// the error-code suffix.
        /// </summary>
        private string BuildErrorMessage(PlayerError playerError, string stringsKey)
        {
            return this.stringsService.Format(stringsKey) +
                   StringsUtil.BuildErrorCodeString(playerError);
        }
   }
}
