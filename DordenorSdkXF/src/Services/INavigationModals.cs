/*
 * Navigation with modal pages.
 */
using System.Threading.Tasks;

namespace Dordenor.Sdk.XF.Services
{
    public interface INavigationModals : INavigationEvents
    {
        Task CloseModalAsync();

        Task OpenModalAsync(string pageKey);

        Task OpenModalAsync(string pageKey, object parameter);

        Task OpenModalAsync(string key, object parameter, bool animated);

        Task OpenModalAsync<T>();

        Task OpenModalAsync<T>(object parameter);

        Task OpenModalAsync<T>(object parameter, bool animated);
    }
}
