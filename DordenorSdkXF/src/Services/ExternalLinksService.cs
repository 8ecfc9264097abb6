/*
 * Opens URLs in the device browser and sends a "Link"/"Click" analytics event labelled with a page
 * codename. URLs come from a per-language FAQ map in settings, from a named route setting, or
 * directly from the caller. Missing, empty or non-absolute URLs end silently, without opening
 * anything or sending an event.
 */
namespace Dordenor.Sdk.XF.Services
{
    using System;
    using Dordenor.Sdk.Abstractions.Data;
    using Dordenor.Sdk.Abstractions.Services;
    using Newtonsoft.Json.Linq;
    using Xamarin.Forms;

    public class ExternalLinksService : IExternalLinksService
    {
        private readonly AppSettings appSettings;
        private readonly IAnaliticsService analiticsService;
        private readonly ISettingsManager settingsManager;
        private readonly ILocalizationService localizationService;

        public ExternalLinksService(
            IAnaliticsService analiticsService,
            ISettingsManager settingsManager,
            AppSettings appSettings,
            ILocalizationService localizationService)
        {
            this.appSettings = appSettings;
            this.analiticsService = analiticsService;
            this.settingsManager = settingsManager;
            this.localizationService = localizationService;
        }

        public void OpenFaq()
        {
            var localizationApplicationLanguage = this.localizationService.GetApplicationLanguage();

            // The setting must be a JObject mapped to MultilanguageFaqUrls; any other type becomes
            // null through the as cast.
            var faqUrls = (this.settingsManager.GetSetting("Dordenor.Go.Cms.MultilanguageFaqUrls") as JObject)?.ToObject<MultilanguageFaqUrls>()?.FaqUrls;

            // The key is the language string exactly as GetApplicationLanguage returns it. A
            // missing entry, an empty URL or a relative one such as "/faq" returns before anything
            // is opened.
            if (faqUrls == null || !faqUrls.TryGetValue(localizationApplicationLanguage, out var faqUrl) || string.IsNullOrEmpty(faqUrl) || !Uri.TryCreate(faqUrl, UriKind.Absolute, out var faqUri)) return;

            this.OpenDeviceUri(faqUri, "Faq");
        }

        public void OpenDeviceBrowserPage(Uri uri, string analiticsPageCodename)
        {
            if (uri == null) return;

            this.OpenDeviceUri(uri, analiticsPageCodename);
        }
        
        public void OpenDeviceBrowserPage(string pageRouteSettingCodename, string analiticsPageCodename)
        {
            // Only null and empty are rejected here; a value like " " passes and is rejected by
            // the whitespace check in the helper.
            if (string.IsNullOrEmpty(pageRouteSettingCodename)) return;

            this.OpenDeviceBrowserPageFromCodename(pageRouteSettingCodename, analiticsPageCodename);
        }

        private void OpenDeviceBrowserPageFromCodename(string pageRouteSettingCodename, string analiticsPageCodename)
        {
            if (string.IsNullOrWhiteSpace(pageRouteSettingCodename)) return;

            // The codename names a setting whose value is the URL, not the URL itself.
            var url = this.settingsManager.GetSetting<string>(pageRouteSettingCodename);

            if (!string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                this.OpenDeviceUri(uri, analiticsPageCodename);
            }
        }

        private void OpenDeviceUri(Uri uri, string analiticsPageCodename)
        {
            Device.OpenUri(uri);
            // The event is sent only after a URI has passed validation and been opened.
            this.analiticsService.SendEvent("Link", "Click", analiticsPageCodename);
        }
    }
}
