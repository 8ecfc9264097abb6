/*
 * Code-behind for the iOS loading screen; it only builds the XAML layout.
 */
using Xamarin.Forms;

namespace Jaldavel.Mobile.Pages
{
    public partial class LoadingIosPage : ContentPage
    {
        public LoadingIosPage()
        {
            InitializeComponent();
        }
    }
}
