/*
 * Fixed service settings for the app: API host and version, app name and version, forced Polish
 * language, production environment, and identifiers for casting, error reporting and push
 * messaging.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Jaldavel.Mobile
{
    public class JaldavelAppSettings : AppSettings
    {
        public JaldavelAppSettings()
        {
            ApiHost = "https://api-jaldavel.app.example/";
            ApiVersion = "v1";
            AppConfigurationKeys = new string[] {};
            AppName = "TV Jaldavel";
            AppVersion = "5.4.13.88";
            CapSecretKey = "<CAP_SECRET_KEY>";
            CastAppId = "<CAST_APP_ID>";
            ForceCultureInfoLanguage = "pl";
            Dsn = "<SENTRY_DSN>";
            Environment = "prod";
            OneSignalAppId = "";
        }
    }
}
