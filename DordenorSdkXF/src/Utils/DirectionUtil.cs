/*
 * Picks the layout direction from the language saved in Preferences under a key built from the app
 * name and API host.
 */
namespace Dordenor.Sdk.XF.Utils
{
    using Dordenor.Sdk.Abstractions.Definitions;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public static class DirectionUtil
    {
        private static string selectedCultureInfoLanguage;
        
        public static IAppSettings AppSettings { private get; set; }

        public static FlowDirection FlowDirection
        {
            get
            {
                // An empty string is not null, so an empty read is also kept and the preference is
                // not read again.
                if (selectedCultureInfoLanguage == null)
                {
                    selectedCultureInfoLanguage = Preferences.Get(string.Format("{0}-{1}-{2}", AppSettings?.AppName, AppSettings?.ApiHost, "selectedCultureInfoLanguage"), string.Empty);
                }

                // An empty value falls back to the device's direction. Only exactly "ar" gives
                // right-to-left; "en" or "ar-EG" give left-to-right.
                return string.IsNullOrEmpty(selectedCultureInfoLanguage)
                    ? Device.FlowDirection
                    : selectedCultureInfoLanguage.Equals("ar") ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }
    }
}
