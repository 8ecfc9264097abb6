/*
 * Navigation in the started app: after a navigation that failed the next one still shows its page, and popping to
 * the root page closes and disposes the pages popped, not the root page that stays.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.XF.Services;
using Jaldavel.Tests.Start;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.XF
{
    [Collection("AppStart")]
    public class NavigationTests
    {
        [Fact]
        public async Task NavigationAfterAFailedOneShowsItsPage()
        {
            var started = await StartedApp.Current;
            var front = started.FrontPage;
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var navigation = scope.Resolve<INavigationService>();
                await Task.Delay(600); // past the busy time of an earlier navigation
                await Assert.ThrowsAnyAsync<Exception>(() => navigation.NavigationPages.NavigateToAsync<FailingPage>());

                await navigation.NavigationPages.NavigateToAsync<ShownPage>();
                try
                {
                    Assert.True(await Eventually.Holds(() => started.FrontPage is ShownPage));
                }
                finally
                {
                    if (started.FrontPage is ShownPage)
                    {
                        await navigation.GoBackAsync();
                    }
                }
            }

            Assert.Same(front, started.FrontPage);
        }

        [Fact]
        public async Task PopToRootClosesThePoppedPagesNotTheRoot()
        {
            var started = await StartedApp.Current;
            var navigationPage = (NavigationPage)started.App.MainPage;
            var root = navigationPage.RootPage;
            var closed = new List<Page>();
            using (var scope = started.Container.BeginLifetimeScope())
            using (scope.Resolve<INavigationService>().WhenPageClosed.Subscribe(closed.Add))
            {
                var pushed = new DisposablePage();
                await navigationPage.PushAsync(pushed);
                await navigationPage.PopToRootAsync();

                Assert.Equal(new Page[] { pushed }, closed);
                Assert.True(pushed.Disposed);
                Assert.Same(root, navigationPage.CurrentPage);
            }
        }

        public class FailingPage : ContentPage
        {
            public FailingPage() => throw new InvalidOperationException("cannot be built");
        }

        public class ShownPage : ContentPage
        {
        }

        public class DisposablePage : ContentPage, IDisposable
        {
            public bool Disposed { get; private set; }

            public void Dispose() => this.Disposed = true;
        }
    }
}
