/*
 * Declares asynchronous operations to set, change and check a user PIN, each reporting a bool
 * outcome.
 */
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPinService
    {
        Task<bool> SetUserPinAsync(string pin);
        Task<bool> UpdateUserPinAsync(string oldPin, string newPin);
        Task<bool> ValidateUserPinAsync(string pin);
    }
}
