/*
 * Navigation with popup pages.
 */
using System.Threading.Tasks;

namespace Dordenor.Sdk.XF.Services
{
    public interface INavigationPopups : INavigationEvents
    {
        Task ClosePopupAsync();

        Task ClosePopupAsync(bool animated);

        Task OpenPopupAsync(string pageKey);

        Task OpenPopupAsync(string pageKey, object parameter);

        Task OpenPopupAsync(string key, object parameter, bool animated);

        Task OpenPopupAsync<T>();

        Task OpenPopupAsync<T>(object parameter);

        Task OpenPopupAsync<T>(object parameter, bool animated);
    }
}
