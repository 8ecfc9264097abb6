/*
 * Builds the app's resource dictionary in three steps: the caller's theme entries first, then a
 * fixed set of colours, then the selector, converters and styles defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Belberel.Sdk.XF.Resources
{
    public partial class AppTheme : ResourceDictionary
    {
        public AppTheme(System.Collections.Generic.IDictionary<string,object> theme)
        {
            // Colours are added before InitializeComponent loads the XAML resources.
            // ResourceDictionary.Add throws on a duplicate key, so the theme must not reuse any
            // fixed key added here or in the XAML.
            InitColors(theme);
            this.InitializeComponent();
        }

        void InitColors(System.Collections.Generic.IDictionary<string, object> theme)
        {
            foreach (var item in theme)
            {
                this.Add(item.Key, item.Value);
            }

            Add("PlayColor", Color.FromRgba(255, 255, 255, 255));
            Add("WhiteColor", Color.White);
            Add("GrayColor", Color.FromRgba(255d, 255d, 255d, 0.8));
            Add("GradientGray", Color.FromRgba(0d, 0d, 0d, 0.5));

            Add("AgeRating0Color", Color.FromHex("#6FB858"));
            Add("AgeRating7Color", Color.FromHex("#4C8FB9"));
            Add("AgeRating12Color", Color.FromHex("#D0D154"));
            Add("AgeRating16Color", Color.FromHex("#EA9C30"));
            Add("AgeRating18Color", Color.FromHex("#D54E4D"));
            Add("IosSubheaderBg", Color.FromHex("#F5F5F5"));

            Add("ColorThemePhotoOverlayTextPrimary", Color.FromHex("#FFF"));
            Add("ColorThemePhotoOverlayTextSecondary", Color.FromHex("#F5F5F5"));
        }
    }
}
