/*
 * DordenorGridView on a page the app shows: its renderer shows a cell for each item, in lines of the span the control
 * computes, and shows the items again when they change.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AView = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;
using Android.Widget;
using Dordenor.Sdk.XF.Controls;
using Dordenor.Sdk.XF.Droid.Controls;
using Jaldavel.Tests.Start;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jaldavel.Tests.XFDroid
{
    [Collection("AppStart")]
    public class DordenorGridViewRendererTests
    {
        [Fact]
        public async Task ShowsItsItemsInLinesOfItsSpan()
        {
            var started = await StartedApp.Current;
            var items = new ObservableCollection<string> { "a", "b", "c" };
            var grid = new DordenorGridView
            {
                MaxItemsPerRow = 2,
                ItemsSource = items,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, ".");
                    return label;
                })
            };
            var navigationPage = (NavigationPage)started.App.MainPage;
            await navigationPage.PushAsync(new ContentPage { Content = grid });
            try
            {
                Assert.Equal(new[] { "a b", "c" }, Lines(grid));
                items.Add("d");
                Assert.Equal(new[] { "a b", "c d" }, Lines(grid));
            }
            finally
            {
                await navigationPage.PopAsync();
            }
        }

        // The texts that each line of the grid shows.
        private static string[] Lines(DordenorGridView grid) =>
            Children(((DordenorGridViewRenderer)Platform.GetRenderer(grid)).Control)
                .Select(line => string.Join(" ", Children(line).Select(cell => ((TextView)Children(cell)[0]).Text)))
                .ToArray();

        private static AView[] Children(AView view)
        {
            var group = (ViewGroup)view;
            return Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).ToArray();
        }
    }
}
