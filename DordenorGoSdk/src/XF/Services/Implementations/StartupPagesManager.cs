/*
 * Opens the start-up pages (login, agreements, onboarding, messages) as modals under the page keys of the same names
 * and reports each one completed when its modal is closed. A step whose page the app does not have is completed at once.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Dordenor.Sdk.XF.Services;
using Belberel.Sdk.Abstractions.Services;
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.Services.Implementations
{
    public class StartupPagesManager : IStartupPagesManager
    {
        private readonly INavigationService navigationService;
        private readonly Subject<StartupPageType> pageCompleted = new Subject<StartupPageType>();

        public StartupPagesManager(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public IObservable<StartupPageType> WhenPageCompleted => pageCompleted;

        public Task OpenLoginViewAsync() => OpenAsync(StartupPageType.Login);

        public Task ShowOnboardingAsync() => OpenAsync(StartupPageType.Onboarding);

        public Task ShowAgreementsAsync() => OpenAsync(StartupPageType.Agreements);

        public Task ShowMessagesAsync() => OpenAsync(StartupPageType.Messages);

        private async Task OpenAsync(StartupPageType pageType)
        {
            var pageKey = pageType.ToString();
            if (!navigationService.Pages.TryGetValue(pageKey, out var type))
            {
                pageCompleted.OnNext(pageType);
                return;
            }

            EventHandler<ModalPoppedEventArgs> onPopped = null;
            onPopped = (sender, e) =>
            {
                if (e.Modal.GetType() == type)
                {
                    Application.Current.ModalPopped -= onPopped;
                    pageCompleted.OnNext(pageType);
                }
            };
            Application.Current.ModalPopped += onPopped;
            await navigationService.NavigationModals.OpenModalAsync(pageKey);
        }
    }
}
