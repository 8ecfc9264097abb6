/*
 * Keeps the user's parental-control age limit in a local ParentalControl object and syncs it with
 * the User_ParentalControlMaxAge user attribute on the server. Reads and writes go through
 * belberelUserApiService. The local state changes only inside the success callback given to
 * responseHandler, so a call that does not reach that callback leaves it untouched. A null or
 * missing limit disables control, and any other value enables it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class ParentalControlManager : IParentalControlManager
    {
        private readonly IResponseHandler responseHandler;
        private readonly IBelberelUserApiService belberelUserApiService;

        public ParentalControlManager(IResponseHandler responseHandler, IStringsService stringService, IToastService toastService, IBelberelUserApiService belberelUserApiService)
        {
            // Holds a new ParentalControl until GetAgeLimitAttributeAsync or
            // SetAgeLimitAttributeAsync succeeds.
            ParentalControl = new ParentalControl();
            this.belberelUserApiService = belberelUserApiService;
            this.responseHandler = responseHandler;
        }

        public ParentalControl ParentalControl { get; private set; }

        public async Task<bool> GetAgeLimitAttributeAsync()
        {
            bool isSuccess = false;

            var response = await belberelUserApiService.GetUserAttributesAsync(new GetUserAttributesArgs());

            await responseHandler.HandleAsync(response,
                () =>
                {
                    isSuccess = true;
                    // The cast requires Attributes to be a Dictionary<string, object> at runtime
                    // and throws InvalidCastException otherwise.
                    SaveParentalControlFromAttributes((Dictionary<string, object>)response.ApiResponse.Attributes);
                });

            return isSuccess;
        }

        public void SaveParentalControlFromAttributes(Dictionary<string, object> attributes)
        {
            // When the key is absent, TryGetValue leaves parentalAgeResult null, which turns
            // parental control off.
            attributes.TryGetValue("User_ParentalControlMaxAge", out object parentalAgeResult);

            SetParentalControlAgeLimit(parentalAgeResult);
        }

        /// <summary>
        /// Passing null stores null on the server and, once the success callback runs, disables
        /// control locally.
        /// </summary>
        public async Task<bool> SetAgeLimitAttributeAsync(int? parentalControlMaxAge)
        {
            bool isSuccess = false;

            var parentalControlAttributes = new Dictionary<string, object>
            {
                { "User_ParentalControlMaxAge", parentalControlMaxAge }
            };

            var response = await belberelUserApiService.SetUserAttributesAsync(new SetUserAttributesArgs { Attributes = parentalControlAttributes });

            await responseHandler.HandleAsync(response,
                () =>
                {
                    isSuccess = true;
                    SetParentalControlAgeLimit(parentalControlMaxAge);
                });

            return isSuccess;
        }

        public void ResetParentalControl()
        {
            // Replaces the instance rather than clearing it, so code still holding the previous
            // ParentalControl keeps its old values.
            ParentalControl = new ParentalControl();
        }

        private void SetParentalControlAgeLimit(object ageLimit)
        {
            if (ageLimit != null)
            {
                // Convert.ToInt32 accepts boxed numbers or numeric strings, so a long 12 and the
                // string "12" both become 12. A non-numeric value throws.
                ParentalControl.AgeLimit = Convert.ToInt32(ageLimit);
                ParentalControl.IsParentalControlEnabled = true;
            }
            else
            {
                ParentalControl.AgeLimit = null;
                ParentalControl.IsParentalControlEnabled = false;
            }
        }
    }
}
