/*
 * Reacts to a push notification arriving.
 */
using Com.OneSignal.Abstractions;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IOneSignalNotificationReceivedService
    {
        void HandleNotificationReceived(OSNotification notification);
    }
}
