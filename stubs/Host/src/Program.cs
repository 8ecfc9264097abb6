// Stands in for the Android system: starts the backend stand-in unless JALDAVEL_API_HOST is set, creates the app's
// MainApplication and MainActivity (opening the link given with --link), runs them through their lifecycle and waits
// until the app is loaded and shows a page.
using System;
using System.Linq;
using System.Threading;
using Dordenor.Sdk.XF;
using Xamarin.Forms;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var index = Array.IndexOf(args, "--seconds");
            var seconds = index >= 0 && index + 1 < args.Length ? int.Parse(args[index + 1]) : 60;
            var linkIndex = Array.IndexOf(args, "--link");
            var link = linkIndex >= 0 && linkIndex + 1 < args.Length ? args[linkIndex + 1] : null;
            var backend = AndroidSystem.StartBackend();
            if (backend != null)
            {
                Console.WriteLine("Backend stand-in listening on " + backend.BaseUrl);
            }

            try
            {
                AndroidSystem.Launch(link);

                var deadline = DateTime.UtcNow.AddSeconds(seconds);
                while (!(Xamarin.Forms.Application.Current is DordenorSdkXfApp app && app.IsAppLoaded && FrontPage(app) != null))
                {
                    if (DateTime.UtcNow > deadline)
                    {
                        Console.Error.WriteLine($"The app did not report loaded within {seconds} s.");
                        return 2;
                    }

                    Thread.Sleep(100);
                }

                var page = FrontPage(Xamarin.Forms.Application.Current);
                Console.WriteLine("App loaded, first page: " + page.GetType().Name);
                if ((page as ContentPage)?.Content is ListView list)
                {
                    PrintItems(page, list, deadline);
                }

                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("The app crashed: " + ex);
                return 1;
            }
            finally
            {
                backend?.Dispose();
            }
        }

        // Prints what the page's list shows once its items have stopped arriving.
        static void PrintItems(Page page, ListView list, DateTime deadline)
        {
            var items = new object[0];
            while (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(250);
                var now = list.ItemsSource?.Cast<object>().ToArray() ?? new object[0];
                if (now.Length > 0 && now.Length == items.Length)
                {
                    break;
                }

                items = now;
            }

            Console.WriteLine($"{page.GetType().Name} lists {items.Length} items:");
            foreach (var item in items)
            {
                Console.WriteLine("  " + (item.GetType().GetProperty("Title")?.GetValue(item) ?? item));
            }
        }

        static Page FrontPage(Xamarin.Forms.Application app)
        {
            var page = app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage;
            while ((page is FlyoutPage flyout ? flyout.Detail : (page as IPageContainer<Page>)?.CurrentPage) is Page inner)
            {
                page = inner;
            }

            return page;
        }
    }
}
