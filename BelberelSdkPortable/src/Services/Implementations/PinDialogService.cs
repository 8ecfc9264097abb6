/*
 * Asks the user for their PIN in a numeric input alert, validates it through IPinService, and runs
 * optional callbacks for success, a wrong PIN and cancel. With repeatOnError set, the prompt
 * reappears after each wrong PIN until the PIN is accepted or the user cancels. Without it, the
 * dialog shows once. The second overload takes its message and button texts from a
 * restricted-content model's string keys.
 */
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PinDialogService : IPinDialogService
    {

        private readonly IAlertService alertService;
        private readonly IPinService pinService;
        private readonly IStringsService stringsService;

        public PinDialogService(
            IAlertService alertService,
            IPinService pinService,
            IStringsService stringsService)
        {
            this.alertService = alertService;
            this.pinService = pinService;
            this.stringsService = stringsService;
        }

        public async Task<bool> DisplayDialogAsync(string title, string message, string okButtonText, string cancelButtonText, string placeholder, Func<Task> actionOnSuccess, Func<Task> actionOnError, Func<Task> actionOnCancel, bool repeatOnError)
        {
            // Stays false unless validation succeeds, so a cancel returns false, and so does a
            // single failed attempt when the dialog does not repeat.
            bool ret = false;
            do
            {
                var alertResult = await alertService.DisplayInputAlertAsync(title, message, okButtonText, cancelButtonText, Dordenor.Sdk.Abstractions.Helpers.KeyboardType.Number, placeholder);
                if (alertResult.IsOk)
                {
                    // ValidateUserPinAsync shows its own alert from its error callback before
                    // actionOnError runs here.
                    ret = await pinService.ValidateUserPinAsync(alertResult.InputValue);
                    if (ret)
                    {
                        if (actionOnSuccess != null)
                        {
                            await actionOnSuccess();
                        }
                        break;
                    }
                    else
                    {
                        // When repeatOnError is false, the loop ends after this branch and the
                        // method returns false.
                        if (actionOnError != null)
                        {
                            await actionOnError();
                        }
                    }
                }
                else
                {
                    if (actionOnCancel != null)
                    {
                        await actionOnCancel();
                    }
                    break;
                }
            }
            while (repeatOnError);

            return ret;
        }

        public async Task<bool> DisplayDialogAsync(string title, IRestrictedContent restrictedContentModel, string placeholder, Func<Task> actionOnSuccess, Func<Task> actionOnError, Func<Task> actionOnCancel, bool repeatOnError)
        {
            // Title and placeholder pass through unchanged; only the message and button keys go
            // through stringsService.Format.
            return await DisplayDialogAsync(title, stringsService.Format(restrictedContentModel.MessageKey), stringsService.Format(restrictedContentModel.OkButtonKey), stringsService.Format(restrictedContentModel.CancelButtonKey), placeholder, actionOnSuccess, actionOnError, actionOnCancel, repeatOnError);
        }
    }
}
