/*
 * Gathers user messages from two sources, buffered push messages and the profile's message list,
 * hands them to an optional notification handler and then reports them to the user API as read.
 * AddPushUserMessage fills a private buffer, and GetUserMessagesAndMarkAsReadAsync drains it. When
 * no profile list is passed and the token is valid, that method fetches the messages itself
 * through GetUserMessagesAsync. Both API calls pass through responseHandler, and their results are
 * set only inside its success callback, so callers otherwise get an empty response or false.
 */
using Autofac;
using Dordenor.Belberel.User.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Services;
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.Services.Implementations
{
    public class UserMessageService : IUserMessageService
    {
        private readonly INavigationService navigationService;
        private readonly ITokenManager tokenManager;
        private readonly ILifetimeScope scope;
        private readonly IResponseHandler responseHandler;
        private readonly IBelberelUserApiService belberelUserApiService;
        private readonly INotificationMessageService notificationMessageService;
        /// <summary>
        /// Push messages wait here until the next GetUserMessagesAndMarkAsReadAsync call, which
        /// always removes the messages it took from the list.
        /// </summary>
        private readonly List<MessageResult> messagesFromPush;

        public UserMessageService(
            INavigationService navigationService,
            ITokenManager tokenManager,
            ILifetimeScope scope,
            IResponseHandler responseHandler,
            IBelberelUserApiService belberelUserApiService)
        {
            this.navigationService = navigationService;
            this.tokenManager = tokenManager;
            messagesFromPush = new List<MessageResult>();
            this.scope = scope;
            this.belberelUserApiService = belberelUserApiService;
            this.responseHandler = responseHandler;
            // ResolveOptional yields null when INotificationMessageService is not registered, so
            // this field may be null and is checked before use.
            notificationMessageService = scope.ResolveOptional<INotificationMessageService>();
        }

        public void AddPushUserMessage(MessageResult pushMessage)
        {
            messagesFromPush.Add(pushMessage);
        }

        public async Task GetUserMessagesAndMarkAsReadAsync(List<MessageResult> profileMessages = null)
        {
            var allMessages = new List<MessageResult>();

            // Only push messages with Id -1 are carried over; push messages with any other Id are
            // dropped when the buffer is cleared below.
            var pushSnapshot = messagesFromPush.ToList();
            var uniqueMessages = pushSnapshot.Where(p => p.Id == -1);
            allMessages.AddRange(uniqueMessages);

            // A supplied profile list takes precedence, and the API is then not called, even with
            // a valid token.
            if (profileMessages != null)
            {
                allMessages.AddRange(profileMessages);
            }
            else if (tokenManager.TokenValidity == Dordenor.Sdk.Abstractions.Data.TokenValidity.Valid)
            {
                // mame aktívny token, ale nemame dodané profileMessages, takže si GetUserMessage zavoláme sami.
                GetUserMessagesResponse response = await GetUserMessagesAsync(false);
                // Either ApiResponse or its Messages may be null, so both are checked before
                // adding.
                if (response != null && response.Messages != null)
                {
                    allMessages.AddRange(response.Messages);
                }
            }

            messagesFromPush.RemoveAll(p => pushSnapshot.Contains(p));

            if (notificationMessageService != null)
            {
                await notificationMessageService?.HandleMessagesAsync(allMessages);
            }

            // Example: collected Ids -1, 0, 5 and 12 send [5, 12]. A list holding only Id -1 push
            // messages sends an empty Id list.
            if (allMessages.Any() && tokenManager.TokenValidity == Dordenor.Sdk.Abstractions.Data.TokenValidity.Valid)
            {
                // na mark as read posielame len kladné Id
                await SetMessagesAsReadAsync(allMessages.Where(c => c.Id > 0).Select(c => c.Id).ToList());
            }
        }

        /// <summary>
        /// Metóda na získanie používateľských správ
        /// </summary>
        public async Task<GetUserMessagesResponse> GetUserMessagesAsync(bool getReadMassages)
        {
            // Returned unchanged when responseHandler does not run the success callback.
            var returnValue = new GetUserMessagesResponse();
            var response = await belberelUserApiService.GetUserMessagesAsync(new GetUserMessagesArgs
            {
                IncludeRead = getReadMassages
            });

            await responseHandler.HandleAsync(response, () =>
            {
                returnValue = response.ApiResponse;
            });
            return returnValue;
        }

        public async Task<bool> SetMessagesAsReadAsync(int messageId)
        {
            return await SetMessagesAsReadAsync(new List<int> { messageId });
        }

        /// <summary>
        /// Metóda pre odoslanie požiadavky do IPOTTu, teda nastaviť ako prečítané danú správu
        /// </summary>
        public async Task<bool> SetMessagesAsReadAsync(List<int> messagesIdsList)
        {
            // Stays false unless responseHandler runs the callback, so true means the reply was
            // accepted.
            var returnValue = false;

            var response = await belberelUserApiService.MarkAsReadAsync(new MarkAsReadArgs
            {
                MessagesIds = messagesIdsList
            });

            await responseHandler.HandleAsync(response, () =>
            {
                returnValue = true;
            });
            return returnValue;
        }
    }
}
