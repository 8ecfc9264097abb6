/*
 * Shows short messages (toasts) to the user.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IToastService
    {
        void ShowToast(string message);

        void ShowToast(string message, ToastLength toastLength);

        void ShowToast(string message, int durationMs);
    }
}
