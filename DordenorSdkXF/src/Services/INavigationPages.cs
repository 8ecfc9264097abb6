/*
 * Navigation on the main page stack.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface INavigationPages : INavigationEvents
    {
        int NavigationStackCount { get; }

        Task NavigateToAsync(string pageKey);

        Task NavigateToAsync(string pageKey, object parameter);

        Task NavigateToAsync(string pageKey, object parameter, bool animated);

        Task NavigateToAsync<T>() where T : Page;

        Task NavigateToAsync<T>(object parameter) where T : Page;

        Task NavigateToAsync<T>(object parameter, bool animated) where T : Page;

        void ClearNavigationStack(bool removeActivePage);

        bool RemoveFromNavigationStack(int index);

        bool RemovePageFromNavigationStack<T>() where T : Page;
    }
}
