/*
 * The picker of the Xamarin.Forms SDK part: the item it is given stays selected whichever of the two, the item or the
 * source, comes first, and the source may be a query with items equal to the selected one but not the same object.
 */
using System.Linq;
using Dordenor.Sdk.XF.Controls;
using Xunit;

namespace Jaldavel.Tests.XF
{
    public class BindablePickerTests
    {
        private static readonly string[] Languages = { "en", "pl", "de" };

        [Fact]
        public void SelectedItemStaysSelectedWhicheverComesFirst()
        {
            var selectedFirst = new BindablePicker { SelectedItem = "pl" };
            selectedFirst.ItemsSource = Languages.Select(l => l);
            Assert.Equal(1, selectedFirst.SelectedIndex);
            Assert.Equal("pl", selectedFirst.SelectedItem);

            var sourceFirst = new BindablePicker { ItemsSource = Languages.Select(l => l) };
            sourceFirst.SelectedItem = new string(new[] { 'd', 'e' });
            Assert.Equal(2, sourceFirst.SelectedIndex);
        }
    }
}
