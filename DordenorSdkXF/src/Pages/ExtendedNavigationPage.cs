/*
 * Navigation page that hands itself to the registered navigation service when built, so later pushes go onto it.
 */
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Pages
{
    public class ExtendedNavigationPage : NavigationPage
    {
        public ExtendedNavigationPage(Page root) : base(root)
        {
            AppContainer.Container?.ResolveOptional<INavigationService>()?.SetupNavigation(this);
        }
    }
}
