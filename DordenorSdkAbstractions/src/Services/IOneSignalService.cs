/*
 * Registers the device with the push service.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IOneSignalService
    {
        bool IsRegistered { get; }

        string PushToken { get; }

        string UserId { get; }

        void Init(string oneSignalAppId);
    }
}
