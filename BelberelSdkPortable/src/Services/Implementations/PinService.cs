/*
 * Wraps the user-PIN API calls that set, change and validate a PIN, and turns each response into a
 * bool through responseHandler. Each result starts false and becomes true only inside the success
 * callback, so it stays false unless the handler invokes that callback. Changing a PIN ends with a
 * toast. The error callback for validation shows an alert titled with the app name.
 */
using Dordenor.Belberel.User.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PinService : IPinService
    {
        private readonly IBelberelUserApiService belberelUserApiService;
        private readonly IResponseHandler responseHandler;
        private readonly IAlertService alertService;
        private readonly AppSettings appSettings;
        private readonly IStringsService stringsService;
        private readonly IToastService toastService;


        public PinService(
            IBelberelUserApiService belberelUserApiService,
            IResponseHandler responseHandler,
            IAlertService alertService,
            AppSettings appSettings,
            IStringsService stringsService,
            IToastService toastService
            )
        {
            this.belberelUserApiService = belberelUserApiService;
            this.responseHandler = responseHandler;
            this.alertService = alertService;
            this.appSettings = appSettings;
            this.stringsService = stringsService;
            this.toastService = toastService;
        }

        public async Task<bool> SetUserPinAsync(string pin)
        {
            bool result = false;
            var setUserPinResult = await belberelUserApiService.SetUserPinCodeAsync(new SetUserPinCodeArgs { Pin = pin });

            await responseHandler.HandleAsync(setUserPinResult, () =>
            {
                result = true;
            });

            return result;
        }

        public async Task<bool> UpdateUserPinAsync(string oldPin, string newPin)
        {
            bool result = false;

            var updateUserPinResult = await belberelUserApiService.UpdateUserPinCodeAsync(new UpdateUserPinCodeArgs { OldPin = oldPin, NewPin = newPin });

            // Default toast key, kept whenever the error callback does not run.
            string toastMessage = "sdk.pinSuccessfullySaved";

            await responseHandler.HandleAsync(updateUserPinResult, () =>
             {
                 result = true;
             }, () =>
             {
                 toastMessage = "sdk.pinChangeFailed";

                 // When the response or its Result is null, the generic failure key is kept.
                 // Result code 10601 selects the not-valid key instead.
                 if (updateUserPinResult.ApiResponse?.Result?.Code == 10601)
                 {
                     toastMessage = "sdk.pin_is_not_valid";
                 }
             });

            // The toast is shown for success and failure alike, with the key chosen above.
            toastService.ShowToast(stringsService.Format(toastMessage));

            return result;
        }

        public async Task<bool> ValidateUserPinAsync(string pin)
        {
            bool result = false;

            var responseWrapper = await belberelUserApiService.ValidateUserPinCodeAsync(new ValidateUserPinCodeArgs()
            {
                Pin = pin,
            });

            await responseHandler.HandleAsync(responseWrapper,
                apiSuccessAction: async () =>
                 {
                     result = true;
                     // Gives the async lambda an await; it completes immediately.
                     await Task.FromResult(0);
                 },
                apiErrorAction: async () =>
                {
                    // Uses the app name as the alert title and shows a localized not-valid message
                    // with a single OK button.
                    await alertService.DisplayAlertAsync(appSettings.AppName, stringsService.Format(@"sdk.pinIsNotValid"), stringsService.Format(@"sdk.ok"));
                });

            return result;
        }
    }
}
