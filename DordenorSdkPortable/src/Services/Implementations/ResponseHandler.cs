/*
 * Routes the outcome of an API call, wrapped in ApiResponseWrapper, either to the caller's
 * callbacks or to a user alert. Both HandleAsync overloads follow the same order. A successful
 * result runs the success callback. An Ok status with a failed result first goes through
 * HandleExpiredTokenAsync, which may log in again, re-send the request and feed the new response
 * back into HandleAsync; otherwise the error callback or an alert runs. Transport-level failure
 * statuses end silently, and any other status goes to the response-error callback or
 * HandleOtherExceptionsAsync.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ResponseHandler : IResponseHandler
    {
        /// <summary>
        /// Used to resolve IUserManager and IHttpClientService only when HandleExpiredTokenAsync
        /// reaches its re-login path.
        /// </summary>
        private readonly ILifetimeScope scope;
        private readonly IStringsService stringsService;
        private readonly IAlertService alertService;
        private readonly AppSettings appSettings;
        private readonly IThreadService threadService;
        private readonly ITokenManager tokenManager;

        public ResponseHandler(
            ILifetimeScope scope,
            IStringsService stringsService,
            IAlertService alertService,
            AppSettings appSettings,
            Lazy<IHttpClientService> httpClientService,
            Lazy<IUserManager> userManager,
            IThreadService threadService,
            ITokenManager tokenManager)
        {
            this.scope = scope;
            this.stringsService = stringsService;
            this.alertService = alertService;
            this.appSettings = appSettings;
            this.threadService = threadService;
            this.tokenManager = tokenManager;
        }

        /// <summary>
        /// Async-delegate variant: whichever callback is chosen is awaited, and at most one runs in
        /// this call; when a request is re-sent, the nested call on the new response makes the
        /// choice instead.
        /// </summary>
        public async Task HandleAsync<T>(
            ApiResponseWrapper<T> response,
            Func<Task> apiSuccessAction,
            Func<Task> apiErrorAction = null,
            Func<Task> responseErrorAction = null)
            where T : ServiceResponse
        {
            if (response.StatusCode == RequestStatusCode.Ok)
            {
                // An Ok status alone is not success: the service result must be present and
                // flagged Success, so a null ApiResponse or Result is treated as an API error.
                if (response.ApiResponse != null && response.ApiResponse.Result != null && response.ApiResponse.Result.Success)
                {
                    await apiSuccessAction();
                    return;
                }

                // Runs before the caller's error callback so a token-expiry code leads to re-login
                // instead of an error; the lambda re-enters this same overload with the same
                // callbacks for the re-sent response.
                bool endHandle = await this.HandleExpiredTokenAsync(response,
                    repeatedResponse => this.HandleAsync(repeatedResponse, apiSuccessAction, apiErrorAction, responseErrorAction));

                // True once the expiry path has completed, whether or not the request was
                // repeated, so no error callback or alert follows.
                if (endHandle)
                {
                    return;
                }

                if (apiErrorAction != null)
                {
                    await apiErrorAction();
                    return;
                }

                await this.alertService.DisplayAlertAsync(
                    this.appSettings.AppName,
                    this.GetErrorMessageBaseOnResponse(response?.ApiResponse?.Result),
                    this.stringsService.Format("sdk.ok"));
                return;
            }

            // These transport-level statuses end quietly with no callback or alert, even when
            // responseErrorAction is given.
            if (response.StatusCode == RequestStatusCode.NoInternetConnection
                || response.StatusCode == RequestStatusCode.RequestCanceled
                || response.StatusCode == RequestStatusCode.ServerNotAvailable
                || response.StatusCode == RequestStatusCode.TimeOutException
                || response.StatusCode == RequestStatusCode.UnknownHttpException
                || response.StatusCode == RequestStatusCode.ConnectionAlreadyBeenMade)
            {
                return;
            }

            if (responseErrorAction != null)
            {
                await responseErrorAction();
                return;
            }

            await this.HandleOtherExceptionsAsync(response);
        }

        /// <summary>
        /// Same flow as the async-delegate overload, but the callbacks are plain Actions run
        /// synchronously; only the token handling and the alerts are awaited.
        /// </summary>
        public async Task HandleAsync<T>(ApiResponseWrapper<T> response, Action apiSuccessAction, Action apiErrorAction = null, Action responseErrorAction = null) where T : ServiceResponse
        {
            if (response.StatusCode == RequestStatusCode.Ok)
            {
                if (response.ApiResponse != null && response.ApiResponse.Result != null && response.ApiResponse.Result.Success)
                {
                    apiSuccessAction();
                    return;
                }

                bool endHandle = await this.HandleExpiredTokenAsync(response,
                    repeatedResponse => this.HandleAsync(repeatedResponse, apiSuccessAction, apiErrorAction, responseErrorAction));

                if (endHandle)
                {
                    return;
                }

                if (apiErrorAction != null)
                {
                    apiErrorAction();
                    return;
                }

                await this.alertService.DisplayAlertAsync(
                    this.appSettings.AppName,
                    this.GetErrorMessageBaseOnResponse(response?.ApiResponse?.Result),
                    this.stringsService.Format("sdk.ok"));
                return;
            }

            if (response.StatusCode == RequestStatusCode.NoInternetConnection
                || response.StatusCode == RequestStatusCode.RequestCanceled
                || response.StatusCode == RequestStatusCode.ServerNotAvailable
                || response.StatusCode == RequestStatusCode.TimeOutException
                || response.StatusCode == RequestStatusCode.UnknownHttpException
                || response.StatusCode == RequestStatusCode.ConnectionAlreadyBeenMade)
            {
                return;
            }

            if (responseErrorAction != null)
            {
                responseErrorAction();
                return;
            }

            await this.HandleOtherExceptionsAsync(response);
        }

        /// <summary>
        /// Picks the text in priority order: explicit errorMessage, then the result's
        /// DisplayMessage, then the generic sdk.unhandledException text; whitespace-only strings
        /// count as empty. Example: a null result with no errorMessage formats the generic text
        /// with code -1.
        /// </summary>
        public string GetErrorMessageBaseOnResponse(ServiceResponse.ServiceResult serviceResult, string errorMessage = null)
        {
            string getMessage;
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                getMessage = errorMessage;
            }
            else if (!string.IsNullOrWhiteSpace(serviceResult?.DisplayMessage))
            {
                getMessage = serviceResult.DisplayMessage;
            }
            else
            {
                getMessage = this.stringsService.Format("sdk.unhandledException", new { code = serviceResult?.Code ?? -1});
            }

            return getMessage;
        }

        /// <summary>
        /// Returns true only when the result code is 9507 or 9003 and the session reset and
        /// LogInAgainAsync finish without throwing; an exception is sent to Sentry and leaves
        /// false, so the caller falls back to its error handling.
        /// </summary>
        private async Task<bool> HandleExpiredTokenAsync<T>(ApiResponseWrapper<T> response, Func<ApiResponseWrapper<T>, Task> handleRepeatedResponse) where T : ServiceResponse
        {
            bool result = false;
            ApiResponseWrapper<T> repeatedResponse = null;
            try
            {
                var code = response?.ApiResponse?.Result?.Code;
                if (code == 9507 || code == 9003)
                {
                    var userManager = this.scope.Resolve<IUserManager>();

                    var httpClientService = this.scope.Resolve<IHttpClientService>();

                    userManager.HandleExpiredSession();

                    await userManager.LogInAgainAsync();

                    // Without AllowRepeat the method still returns true, so the caller stops
                    // without running any callback.
                    if (response.AllowRepeat)
                    {
                        // Sends a copy of the original request carrying its string body and the
                        // token tokenManager holds after re-login, under a new Guid.
                        repeatedResponse = await httpClientService.DoSendRequestAsync<T>(
                            response.InputRequestMessage.CreateCopy(response.RequestStringContent, this.tokenManager.Token),
                            Guid.NewGuid(), false);
                    }

                    result = true;
                }
            }
            catch (Exception e)
            {
                await e.SendToSentryAsync(ErrorLevel.Error);
            }

            // Called outside the try block, so exceptions from handling the repeated response
            // reach the caller rather than Sentry.
            if (repeatedResponse != null)
            {
                await handleRepeatedResponse(repeatedResponse);
            }

            return result;
        }

        private async Task HandleOtherExceptionsAsync<T>(ApiResponseWrapper<T> response) where T : ServiceResponse
        {
            // Without a service result, the wrapper's StatusErrorMessage is shown as it is.
            var serviceResult = response?.ApiResponse?.Result;
            await this.alertService.DisplayAlertAsync(
                this.appSettings.AppName,
                serviceResult != null ? this.GetErrorMessageBaseOnResponse(serviceResult) : response?.StatusErrorMessage,
                this.stringsService.Format("sdk.ok"));
        }
    }
}
