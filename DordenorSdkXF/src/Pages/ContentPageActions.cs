/*
 * Lifecycle work shared by the base pages: a lifetime scope for page dependencies, the active flag, page tracking, the analytics view, the controller timer and the back button.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Attributes;
using Dordenor.Sdk.XF.Controllers;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Pages
{
    public class ContentPageActions
    {
        private Page page;
        private ILifetimeScope scope;

        public ContentPageActions(Page page)
        {
            this.page = page;
        }

        public ILifetimeScope Scope => this.scope ?? (this.scope = AppContainer.Container.BeginLifetimeScope());

        public void SetNavigationParameter(object parameter)
        {
            if (this.page is ICacheablePage cacheablePage)
            {
                cacheablePage.PageParameter = parameter;
            }
        }

        public Task OnAppearingAsync()
        {
            if (this.page is IContentPage contentPage)
            {
                contentPage.IsActive = true;
            }

            (this.page.BindingContext as IBaseControllerInternal)?.InitializeTimer();

            if (AppContainer.Container != null)
            {
                this.Scope.ResolveOptional<IPageTrackerService>()?.UpdateCurrentPage(this.page);

                if (this.page is IPageExtension pageExtension && !string.IsNullOrEmpty(pageExtension.AnaliticsPageName))
                {
                    this.Scope.ResolveOptional<IAnaliticsService>()?.SendView(pageExtension.AnaliticsPageName);
                }
            }

            return Task.CompletedTask;
        }

        public Task OnDisappearingAsync()
        {
            if (this.page is IContentPage contentPage)
            {
                contentPage.IsActive = false;
            }

            (this.page.BindingContext as IBaseControllerInternal)?.StopTimer();

            return Task.CompletedTask;
        }

        public bool OnBackButtonPressed(Func<bool> baseOnBackButtonPressed, bool isPopup)
        {
            if (this.page.GetType().GetCustomAttribute<PreventBackButtonAttribute>() != null)
            {
                return true;
            }

            if (isPopup && AppContainer.Container != null)
            {
                this.Scope.Resolve<INavigationService>().NavigationPopups.ClosePopupAsync();
                return true;
            }

            return baseOnBackButtonPressed();
        }

        public void DisposePage(bool disposing)
        {
            if (disposing)
            {
                (this.page?.BindingContext as IDisposable)?.Dispose();
                this.scope?.Dispose();
            }

            this.scope = null;
            this.page = null;
        }
    }
}
