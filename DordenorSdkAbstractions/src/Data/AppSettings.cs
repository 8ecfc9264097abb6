/*
 * Settings an app passes to the SDK at start; UpdateApiHost moves the API host and tells HostChanged.
 */
using System;
using System.Reactive.Subjects;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class AppSettings : IAppSettings
    {
        private readonly Subject<string> hostChanged = new Subject<string>();

        public string ApiHost { get; set; }

        public string ApiVersion { get; set; }

        public string[] AppConfigurationKeys { get; set; }

        public string AppName { get; set; }

        public string AppVersion { get; set; }

        public string ApplicationTag { get; set; }

        public string CapSecretKey { get; set; }

        public string CastAppId { get; set; }

        public string DefaultCultureInfoLanguage { get; set; }

        public string Dsn { get; set; }

        public string Environment { get; set; }

        public string ForceCultureInfoLanguage { get; set; }

        public bool IgnoreBreadcrumbs { get; set; }

        public string OneSignalAppId { get; set; }

        public IObservable<string> HostChanged => this.hostChanged;

        public void UpdateApiHost(string apiHost)
        {
            if (string.IsNullOrWhiteSpace(apiHost) || apiHost == this.ApiHost)
            {
                return;
            }

            this.ApiHost = apiHost;
            this.hostChanged.OnNext(apiHost);
        }
    }
}
