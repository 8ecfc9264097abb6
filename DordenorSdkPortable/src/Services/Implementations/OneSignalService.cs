/*
 * Starts the OneSignal push SDK and records the device's user id and push token when OneSignal
 * reports them. Opened and received notifications go to handlers resolved optionally from the
 * container; if no handler is registered for a kind, those notifications are dropped. IsRegistered
 * turns true only after the ids callback has delivered a non-blank token and user id.
 */
using Autofac;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class OneSignalService : IOneSignalService
    {
        private readonly IOneSignalNotificationOpenedService oneSignalNotificationOpened;
        private readonly IOneSignalNotificationReceivedService oneSignalNotificationReceived;

        public OneSignalService(ILifetimeScope scope)
        {
            oneSignalNotificationOpened = scope.ResolveOptional<IOneSignalNotificationOpenedService>();
            oneSignalNotificationReceived = scope.ResolveOptional<IOneSignalNotificationReceivedService>();
        }

        public bool IsRegistered => !string.IsNullOrWhiteSpace(PushToken) && !string.IsNullOrWhiteSpace(UserId);

        public string PushToken { get; private set; }

        public string UserId { get; private set; }

        public void Init(string oneSignalAppId)
        {
            // A blank app id skips initialisation, so the ids callback is never registered and
            // IsRegistered stays false.
            if (string.IsNullOrWhiteSpace(oneSignalAppId))
            {
                return;
            }

            // InFocusDisplaying with Notification shows pushes as system notifications even while
            // the app is in the foreground.
            OneSignal.Current.StartInit(oneSignalAppId)
                .HandleNotificationOpened(HandleNotificationOpened)
                .HandleNotificationReceived(HandleNotificationReceived)
                .InFocusDisplaying(OSInFocusDisplayOption.Notification)
                .EndInit();

            OneSignal.Current.IdsAvailable(IdsAvailable);
        }

        private void IdsAvailable(string userId, string pushToken)
        {
            UserId = userId;
            PushToken = pushToken;
        }

        private void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            oneSignalNotificationOpened?.HandleNotificationOpened(result);
        }

        private void HandleNotificationReceived(OSNotification notification)
        {
            oneSignalNotificationReceived?.HandleNotificationReceived(notification);
        }
    }
}
