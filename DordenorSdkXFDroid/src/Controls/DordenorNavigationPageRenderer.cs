/*
 * Navigation page renderer that lets the registered navigation page service work on the page and its toolbar.
 */
using Android.Content;
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Droid.Controls;
using Dordenor.Sdk.XF.Droid.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(DordenorNavigationPageRenderer))]

namespace Dordenor.Sdk.XF.Droid.Controls
{
    public class DordenorNavigationPageRenderer : NavigationPageRenderer
    {
        private ILifetimeScope scope;
        private INavigationPageService navigationPageService;

        public DordenorNavigationPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                e.OldElement.Pushed -= this.OnNavigated;
                e.OldElement.Popped -= this.OnNavigated;
                e.OldElement.PoppedToRoot -= this.OnNavigated;
            }

            if (this.scope == null && AppContainer.Container != null)
            {
                this.scope = AppContainer.Container.BeginLifetimeScope();
                this.navigationPageService = this.scope.ResolveOptional<INavigationPageService>();
            }

            this.navigationPageService?.OnElementChanged(e, this);

            if (e.NewElement != null)
            {
                e.NewElement.Pushed += this.OnNavigated;
                e.NewElement.Popped += this.OnNavigated;
                e.NewElement.PoppedToRoot += this.OnNavigated;
                this.navigationPageService?.UpdateToolbar();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.scope != null)
            {
                this.navigationPageService?.CleanOnDispose();
                this.navigationPageService = null;
                this.scope.Dispose();
                this.scope = null;
            }

            base.Dispose(disposing);
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            this.navigationPageService?.UpdateToolbar();
        }
    }
}
