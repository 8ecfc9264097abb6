using Dordenor.Belberel.User.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Services.Implementations
{
    /// <summary>
    /// Service that handles opened notification event
    /// </summary>
    public class OneSignalNotificationOpenedService : IOneSignalNotificationOpenedService
    {
        private readonly IUserMessageService userMessageService;
        public OneSignalNotificationOpenedService(IUserMessageService userMessageService)
        {
            this.userMessageService = userMessageService;
        }

        /// <summary>
        /// Helper method to handle opened notification event 
        /// </summary>
        /// <param name="result"></param>
        public async void HandleNotificationOpened(Com.OneSignal.Abstractions.OSNotificationOpenedResult result)
        {
            // Handle opened notification here
            if (result.notification?.payload == null)
            {
                return;
            }

            // Parse opened notification message
            var payload = result.notification.payload;
            var id = -1;

            if (payload.additionalData != null)
            {
                // Get message id
                object messageDefinitionId = null;

                if (payload.additionalData.TryGetValue("messagedefinitionid", out messageDefinitionId))
                {
                    int.TryParse(messageDefinitionId.ToString(), out id);
                }
            }

            // Get the link text
            string linkText = payload.launchURL;

            if (!string.IsNullOrWhiteSpace(linkText))
            {
                linkText = linkText.Substring(0, Math.Min(linkText.Length, 16));
            }

            // Mapping push to message 
            var message = new MessageResult()
            {
                Id = id,
                Title = payload.title,
                Text = payload.body,
                LinkText = linkText,
                LinkUrl = payload.launchURL,
                ImageUrl = new List<string> { payload.bigPicture, payload.largeIcon, payload.smallIcon }.FirstOrDefault(s => !string.IsNullOrEmpty(s)) ?? string.Empty
            };

            // Add message to message db
            userMessageService.AddPushUserMessage(message);

            // Call message api and mark unmarked messages as read
            var app = Application.Current as DordenorSdkXfApp;
            if (app != null && app.IsAppLoaded)
            {
                await userMessageService.GetUserMessagesAndMarkAsReadAsync();
            }
        }
    }
}
