using Autofac;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Video.Contracts;
using Plugin.GoogleAnalytics;
using System;
using System.Linq;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Implements analytic service
    /// </summary>
    public class AnaliticsService : IAnaliticsService
    {
        /// <summary>
        /// App settings
        /// </summary>
        protected readonly AppSettings appSettings;

        /// <summary>
        /// Device platform
        /// </summary>
        protected readonly IDevicePlatform devicePlatform;

        /// <summary>
        /// Parent scope
        /// </summary>
        protected readonly ILifetimeScope scope;

        /// <summary>
        /// Analytics configuartion
        /// </summary>
        protected readonly AnalyticsClientConfig analyticsClientConfig;

        /// <summary>
        /// Track Id for Analytics
        /// </summary>
        private string googleAnaliticsTrackId;

        private bool autoAppLifetimeTracking;

        private bool autoAppLifetimeMonitoring;

        private bool useSecureEndPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnaliticsService"/> class.
        /// </summary>
        /// <param name="appSettings">App settings</param>
        /// <param name="devicePlatform">Device platform </param>
        /// <param name="settingsManager">Settings manager</param>
        /// <param name="scope">Parent scope</param>
        public AnaliticsService(AppSettings appSettings,
                                IDevicePlatform devicePlatform,
                                ISettingsManager settingsManager,
                                ILifetimeScope scope)
        {
            this.appSettings = appSettings;
            this.devicePlatform = devicePlatform;
            this.scope = scope;
            analyticsClientConfig = settingsManager.GetSetting<AnalyticsClientConfig>("Video.Analytics.PlatformAnalyticsClientConfig");
            SetAnalyticsTrackId();
            SetAnaliticsConfig();
        }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic application lifetime tracking].
        /// </summary>
        public bool AutoAppLifetimeTracking
        {
            get => autoAppLifetimeTracking;
            set
            {
                autoAppLifetimeTracking = value;
                SetAnaliticsConfig();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic application lifetime monitoring].
        /// </summary>
        public bool AutoAppLifetimeMonitoring
        {
            get => autoAppLifetimeMonitoring;
            set
            {
                autoAppLifetimeMonitoring = value;
                SetAnaliticsConfig();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use secure end point].
        /// </summary>
        public bool UseSecureEndPoint
        {
            get => useSecureEndPoint;
            set
            {
                useSecureEndPoint = value;
                SetAnaliticsConfig();
            }
        }

        /// <summary>
        /// Send a screen viewing.
        /// </summary>
        /// <param name="pageName">The page name.</param>
        /// <exception cref="System.ArgumentException">The pageName must be given.</exception>
        public void SendView(string pageName)
        {
            Contract.Requires<ArgumentException>(pageName != null, "The pageName must be given.");

            try
            {
                SetUserId();

                GoogleAnalytics.Current.Tracker.SendView(pageName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Send a custom event.
        /// </summary>
        /// <param name="eventCategory">The event category.</param>
        /// <param name="eventAction">The event action.</param>
        /// <param name="eventLabel">The event label.</param>
        /// <param name="eventValue">Value that belong to the event.</param>
        /// <exception cref="System.ArgumentException">
        /// The eventCategory must be given.
        /// or
        /// The eventAction must be given.
        /// </exception>
        public void SendEvent(string eventCategory, string eventAction, string eventLabel = null, int? eventValue = null)
        {
            Contract.Requires<ArgumentException>(!string.IsNullOrWhiteSpace(eventCategory), "The eventCategory must be given.");
            Contract.Requires<ArgumentException>(!string.IsNullOrWhiteSpace(eventAction), "The eventAction must be given.");

            try
            {
                SetUserId();
                if (!eventValue.HasValue)
                {
                    GoogleAnalytics.Current.Tracker.SendEvent(eventCategory, eventAction, eventLabel);
                }
                else
                {
                    GoogleAnalytics.Current.Tracker.SendEvent(eventCategory, eventAction, eventLabel, eventValue.Value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the analytics configuration.
        /// </summary>
        private void SetAnaliticsConfig()
        {
            if (appSettings == null)
            {
                return;
            }

            GoogleAnalytics.Current.Config.AutoAppLifetimeTracking = AutoAppLifetimeTracking;
            GoogleAnalytics.Current.Config.AutoAppLifetimeMonitoring = AutoAppLifetimeMonitoring;
            GoogleAnalytics.Current.Config.UseSecure = UseSecureEndPoint;

            GoogleAnalytics.Current.Config.TrackingId = googleAnaliticsTrackId;
            GoogleAnalytics.Current.Config.AppName = appSettings.AppName;
            GoogleAnalytics.Current.Config.AppVersion = appSettings.AppVersion;
        }

        /// <summary>
        /// Sets the analytics track identifier.
        /// </summary>
        private void SetAnalyticsTrackId()
        {
            if (analyticsClientConfig == null)
            {
                return;
            }

            var platform = devicePlatform.PlatformCodename;
            var config = analyticsClientConfig?.Platforms?.Where(x => x.Key == platform)
                .Select(x => new { x.Key, x.Value })
                .FirstOrDefault();

            if (config == null)
            {
                return;
            }

            var gaConfig = config.Value.gaConfig;
            if (gaConfig != null && gaConfig.Enabled && !string.IsNullOrWhiteSpace(gaConfig.WebId))
            {
                googleAnaliticsTrackId = gaConfig.WebId;
            }
        }

        /// <summary>
        /// Sets the user identifier.
        /// </summary>
        private void SetUserId()
        {
            var userManager = scope.Resolve<IUserManager>();
            GoogleAnalytics.Current.Tracker.UserId = userManager.UserInfo?.UserId;
        }
    }
}
