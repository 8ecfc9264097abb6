/*
 * Reacts to the user opening a push notification.
 */
using Com.OneSignal.Abstractions;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IOneSignalNotificationOpenedService
    {
        void HandleNotificationOpened(OSNotificationOpenedResult result);
    }
}
