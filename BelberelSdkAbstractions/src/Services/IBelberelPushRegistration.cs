/*
 * Declares asynchronous registration and unregistration of the device for push notifications.
 */
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBelberelPushRegistration
    {
        Task RegisterForPushAsync();
        Task UnregisterFromPushAsync();
    }
}
