/*
 * Answers two rights questions: whether the user holds any product from a set, and which recording
 * features a channel offers. The first asks the transaction service only when the token is valid.
 * The second loads the full PVR channel list and copies the flags of the channel whose codename
 * matches.
 */
namespace Belberel.Sdk.Portable.Services.Implementations
{
    using System.Threading.Tasks;
    using Dordenor.Sdk.Abstractions.Data;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Video.Pvr.Messages;
    using Dordenor.Video.PromoCodes.Contracts;
    using Belberel.Sdk.Abstractions.Services;
    using Belberel.Sdk.Abstractions.DataModels;
    using Belberel.Sdk.Abstractions.Controllers;
    using System.Linq;
    using Dordenor.Go.Contracts.Messages;
    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Abstractions.Models;
    using System;

    public class ContentRightsService : IContentRightsService
    {
        protected readonly IResponseHandler responseHandler;
        protected readonly ITokenManager tokenManager;
        protected readonly IPvrApiService pvrApiService;
        protected readonly IUserTransactionsService userTransactionsService;

        public ContentRightsService(
            IResponseHandler responseHandler,
            ITokenManager tokenManager,
            IPvrApiService pvrApiService,
            IUserTransactionsService userTransactionsService)
        {
            this.responseHandler = responseHandler;
            this.tokenManager = tokenManager;
            this.pvrApiService = pvrApiService;
            this.userTransactionsService = userTransactionsService;
        }

        public async Task<bool> GetPackageRightsAsync(string[] productCodenames)
        {
            bool returnValue = false;

            // Any token state other than Valid gives false without calling the transaction
            // service.
            if (this.tokenManager.TokenValidity == TokenValidity.Valid)
            {
                returnValue = await this.userTransactionsService.CheckIsAnyProductAvailableAsync(productCodenames);
            }

            return returnValue;
        }

        public async Task<RecordingRights> GetRecordingRightsAsync(string channelCodename)
        {
            // Starts from default flags, which are returned unchanged when no channel matches or
            // the handler does not run the callback.
            var returnValue = new RecordingRights();

            var recordingResponse = await this.pvrApiService.GetChannelsAsync(new GetChannelsArgs());
            // The callback fills returnValue through its closure, so the value returned afterwards
            // is whatever the callback set.
            await this.responseHandler.HandleAsync(recordingResponse, () =>
            {
                // The codename match is exact and case-sensitive, and the first matching channel
                // wins.
                var channelRecordingContract = recordingResponse.ApiResponse.Channels
                            .Where(channel => channel.CodeName == channelCodename).FirstOrDefault();

                if (channelRecordingContract != null)
                {
                    returnValue.IsCatchable = channelRecordingContract.Catchupable;
                    returnValue.IsOnDemandNetworkRecording = channelRecordingContract.OnDemandRecording;
                    returnValue.IsOnDemandLocalRecording = channelRecordingContract.OnDemandLocalRecording;
                }
            });

            return returnValue;
        }
    }
}
