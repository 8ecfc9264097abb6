/*
 * Opens the place in the app that a deep link names.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDeepLinkNavigationService
    {
        Task NavigateToAsync(DeepLinkData deepLinkData);
    }
}
