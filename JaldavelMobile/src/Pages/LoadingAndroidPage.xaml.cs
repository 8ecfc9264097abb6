/*
 * Code-behind for the Android loading screen; it only builds the XAML layout.
 */
using Xamarin.Forms;

namespace Jaldavel.Mobile.Pages
{
    public partial class LoadingAndroidPage : ContentPage
    {
        public LoadingAndroidPage()
        {
            InitializeComponent();
        }
    }
}
