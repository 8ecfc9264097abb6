/*
 * Turns error codes from three sources into ErrorDefinitions through the errors manager: SDK
 * enums, backend code strings and native platform code strings. It stamps each definition with its
 * error type, additional data and log id, which is possible because the errors manager shown here
 * returns copies. Known definitions go to the IModuleErrorHandler registered for the code's enum
 * type. Unknown ones are logged to Sentry as fatal and shown to the user as an alert carrying the
 * numeric code.
 */
using Autofac.Features.Indexed;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using System;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ErrorHandler : IErrorHandler
    {
        public Task HandleAsync(Enum code, object exception, ErrorType errorType = ErrorType.Unknown)
            => HandleAsync(code, exception, null, errorType);

        /// <summary>
        /// ErrorType.Unknown acts as "not specified", so the definition keeps its own registered
        /// type in that case.
        /// </summary>
        public Task HandleAsync(Enum code, object exception, object additionalData, ErrorType errorType = ErrorType.Unknown)
        {
            var errorDescription = errorsManager.GetErrorDefinition(code);

            if (additionalData != null)
                errorDescription.AdditionalData = additionalData;

            if (errorType != ErrorType.Unknown)
                errorDescription.ErrorType = errorType;

            // An unregistered code comes back as the Unknown definition, but the caller's original
            // enum is passed on so its numeric value appears in the alert.
            if (errorDescription.Code.Equals(DordenorSdkErrorCode.Unknown))
                return HandleUnknownErrorAsync(code, exception);

            return HandleAsync(errorDescription, exception);
        }

        protected virtual async Task HandleAsync(ErrorDefinition errorDescription, object exception)
        {
            // Handlers are keyed by the code's enum type, so one handler serves all codes of that
            // enum; when none is registered the error goes no further.
            if (eventHandlers.TryGetValue(errorDescription.Code.GetType(), out IModuleErrorHandler errorHandler))
                await errorHandler?.HandleAsync(errorDescription, exception);
        }

        public Task HandleBackendErrorAsync(string backendCode, object exception, string logId)
            => HandleBackendErrorAsync(backendCode, exception, logId, null);

        public Task HandleBackendErrorAsync(string backendCode, object exception, string logId, object additionalData)
        {
            // Takes the first registered definition whose BackendCode matches.
            var errorDescription = errorsManager.GetErrorDefinition(ed => ed.BackendCode == backendCode);
            errorDescription.LogId = logId;
            errorDescription.ErrorType = ErrorType.Backend;

            if (additionalData != null)
                errorDescription.AdditionalData = additionalData;

            if (errorDescription.Code.Equals(DordenorSdkErrorCode.Unknown))
                return HandleUnknownErrorAsync(errorDescription.Code, backendCode, exception, logId);

            return HandleAsync(errorDescription, exception);
        }

        public Task HandleNativeErrorAsync(string nativeCode, object exception)
            => HandleNativeErrorAsync(nativeCode, exception, null);

        public Task HandleNativeErrorAsync(string nativeCode, object exception, object additionalData)
        {
            // A single native code string is matched against both the Android and iOS codes.
            var errorDescription = errorsManager.GetErrorDefinition(ed => ed.AndroidNativeCode == nativeCode || ed.IosNativeCode == nativeCode);
            errorDescription.ErrorType = ErrorType.Native;

            if (additionalData != null)
                errorDescription.AdditionalData = additionalData;

            if (errorDescription.Code.Equals(DordenorSdkErrorCode.Unknown))
                return HandleUnknownErrorAsync(errorDescription.Code, nativeCode, exception);

            return HandleAsync(errorDescription, exception);
        }

        protected virtual async Task HandleUnknownErrorAsync(string errorCode, string originalCode, object exception, string logId = null)
        {
            await LogToSentryAsync(errorCode, originalCode, exception, logId);

            // With a log id a different string key is used, so the user sees the log id alongside
            // the code.
            var errorMessage = string.IsNullOrEmpty(logId) ?
                stringsService.Format("sdk.unhandledException", new { errorCode }) : stringsService.Format("sdk.unhandledExceptionWithLogId", new { errorCode, logId });

            await alertService.DisplayAlertAsync(string.Empty, errorMessage, stringsService.Format("sdk.ok"));
        }

        protected virtual Task HandleUnknownErrorAsync(string errorCode, object exception, string logId = null)
            => HandleUnknownErrorAsync(errorCode, null, exception, logId);

        /// <summary>
        /// Convert.ToInt32 yields the enum's underlying value, so a member valued 12 becomes "12".
        /// </summary>
        protected virtual Task HandleUnknownErrorAsync(Enum errorCode, string originalCode, object exception, string logId = null)
            => HandleUnknownErrorAsync(Convert.ToInt32(errorCode).ToString(), originalCode, exception, logId);

        protected virtual Task HandleUnknownErrorAsync(Enum errorCode, object exception, string logId = null)
            => HandleUnknownErrorAsync(Convert.ToInt32(errorCode).ToString(), null, exception, logId);

        private async Task LogToSentryAsync(string errorCode, string originalCode, object exception, string logId)
        {
            // Non-Exception objects are wrapped in a new Exception that records only their type
            // name, or null when nothing was passed.
            var exceptionToSentry = exception as Exception;
            if (exceptionToSentry == null)
            {
                exceptionToSentry = new Exception();
                exceptionToSentry.Data.Add("Original exception type", exception?.GetType().FullName);
            }
            exceptionToSentry.Data.Add("Error code", errorCode);
            exceptionToSentry.Data.Add("Original code", originalCode);

            // The log id entry is added only when one was supplied.
            if (logId != null)
                exceptionToSentry.Data.Add("Log id", logId);

            // Every unknown error is reported at the Fatal level.
            await exceptionToSentry.SendToSentryAsync(ErrorLevel.Fatal);
        }

        readonly IErrorsManager errorsManager;
        /// <summary>
        /// Resolved per enum type in HandleAsync(ErrorDefinition, object).
        /// </summary>
        readonly IIndex<Type, IModuleErrorHandler> eventHandlers;

        readonly IAlertService alertService;
        readonly IStringsService stringsService;

        public ErrorHandler(IErrorsManager errorsManager,
                            IIndex<Type, IModuleErrorHandler> eventHandlers,
                            IAlertService alertService,
                            IStringsService stringsService)
        {
            this.errorsManager = errorsManager;
            this.eventHandlers = eventHandlers;

            this.alertService = alertService;
            this.stringsService = stringsService;
        }
    }
}
