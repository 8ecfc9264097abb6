/*
 * Tells the user that a new app version is out, with the backend's title and text and a button to the store. A forced
 * update offers no way on; an informative one can be closed.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.Pages
{
    public class AppUpdatePage : ContentPage
    {
        public AppUpdatePage(CheckVersionData checkVersionData)
        {
            var strings = (IStringsService)Application.Current.Resources["Strings"];
            var updateButton = new Button { Text = strings.Format("sdk.appUpdate") };
            updateButton.Clicked += (s, e) => Device.OpenUri(new Uri(checkVersionData.ShopUrl));

            var layout = new StackLayout { Padding = 24, Spacing = 16, VerticalOptions = LayoutOptions.Center };
            layout.Children.Add(new Label { Text = checkVersionData.DefaultTitle, FontAttributes = FontAttributes.Bold });
            layout.Children.Add(new Label { Text = checkVersionData.DefaultText });
            layout.Children.Add(updateButton);

            if (checkVersionData.Action != CheckVersionAction.ForceUpdate)
            {
                var laterButton = new Button { Text = strings.Format("sdk.later") };
                laterButton.Clicked += async (s, e) => await Navigation.PopModalAsync();
                layout.Children.Add(laterButton);
            }

            Content = layout;
        }
    }
}
