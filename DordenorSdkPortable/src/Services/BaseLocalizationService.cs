/*
 * Resolves the app's language and culture, keeps a user-chosen language in device preferences, and
 * restarts the app to apply a change. GetApplicationLanguage tries, in order, the stored
 * preference (or the configured forced language when none is stored), the parent or own name of
 * the cached culture, the configured default, and finally "en". The culture is cached in
 * appCurrentCultureInfo, which is filled lazily from the platform-specific GetCurrentCultureInfo
 * or set directly by ForceCultureInfo. GetProperCultureInfo falls back to a two-letter name and
 * then to "en" when a culture name is unknown.
 */
using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Portable.Services
{
    public abstract class BaseLocalizationService : ILocalizationService
    {
        protected CultureInfo appCurrentCultureInfo;
        protected readonly AppSettings appSettings;
        private readonly IRestartAppService restartAppService;
        private readonly string languageKey;

        public BaseLocalizationService(AppSettings appSettings, IRestartAppService restartAppService)
        {
            this.appSettings = appSettings;
            this.restartAppService = restartAppService;
            // The preference key includes the app name and API host, so each app and host pair
            // keeps its own selected language.
            languageKey = $"{this.appSettings.AppName}-{this.appSettings.ApiHost}-selectedCultureInfoLanguage";
        }
        public virtual async Task ChangeAppLanguageAsync(string language)
        {
            // GetApplicationLanguage returns a lower-case value and this comparison is
            // case-sensitive, so passing "EN" while the current language is "en" still stores the
            // value and restarts.
            if (GetApplicationLanguage().Equals(language))
            {
                return;
            }

            Preferences.Set(languageKey, language);

            // The preference is written before the delay and restart, so the restarted app reads
            // the new language.
            await Task.Delay(1000);
            restartAppService.RestartApp();
        }

        public CultureInfo ForceCultureInfo(string netLanguage)
        {
            appCurrentCultureInfo = GetProperCultureInfo(netLanguage);
            return appCurrentCultureInfo;
        }

        public CultureInfo GetApplicationCultureInfo()
        {
            if (appCurrentCultureInfo == null)
            {
                appCurrentCultureInfo = GetCurrentCultureInfo();
            }

            return appCurrentCultureInfo;
        }

        public string GetApplicationLanguage()
        {
            var language = Preferences.Get(languageKey, appSettings.ForceCultureInfoLanguage)?.ToLowerInvariant();
            if (string.IsNullOrWhiteSpace(language))
            {
                var culture = GetApplicationCultureInfo();
                // For "pt-BR" the parent name gives "pt". A neutral culture such as "pt" has the
                // invariant culture as parent, whose name is empty, so the culture's own name is
                // used instead.
                language = culture.Parent.Name.ToLowerInvariant();
                if (string.IsNullOrWhiteSpace(language))
                {
                    language = culture.Name.ToLowerInvariant();
                }
            }

            if (string.IsNullOrWhiteSpace(language))
            {
                language = appSettings.DefaultCultureInfoLanguage?.ToLowerInvariant();
            }

            if (string.IsNullOrWhiteSpace(language))
            {
                language = "en";
            }

            return language;
        }

        public abstract CultureInfo GetCurrentCultureInfo();

        protected CultureInfo GetProperCultureInfo(string netLanguage)
        {
            CultureInfo ci = null;

            try
            {
                ci = new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                // An unknown name such as "xx-YY" is retried as "xx". If a two-letter name also
                // fails, the result is "en".
                if (netLanguage.Length > 2)
                {
                    ci = GetProperCultureInfo(netLanguage.Substring(0, 2));
                }
                else
                {
                    ci = new CultureInfo("en");
                }
            }

            return ci;
        }
    }
}
