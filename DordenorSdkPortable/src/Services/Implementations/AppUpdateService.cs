using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Linq;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Implements app update service that check current app version and version from server
    /// </summary>
    public class AppUpdateService : IAppUpdateService
    {
        private readonly AppSettings appSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUpdateService"/> class.
        /// </summary>
        /// <param name="appSettings">App settings</param>
        public AppUpdateService(AppSettings appSettings)
        {
            this.appSettings = appSettings;
        }

        /// <summary>
        /// Pass the result from update api service and check if user should be forced to update, should see info about new version or nothing
        /// </summary>
        /// <param name="checkVersionData">Result from check version api</param>
        /// <returns>Check version result</returns>
        public CheckVersionAction CheckIfAppUpdatePageShouldBeDisplayed(CheckVersionData checkVersionData)
        {
            var result = CheckVersionAction.None;

            if (checkVersionData == null)
            {
                return result;
            }

            if (checkVersionData.Action == CheckVersionAction.ForceUpdate)
            {
                result = CheckVersionAction.ForceUpdate;
            }
            else if (checkVersionData.Action == CheckVersionAction.WarningForInfo)
            {
                if (CheckWarningForInfoAction(checkVersionData))
                {
                    result = CheckVersionAction.WarningForInfo;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether the app version has changed.
        /// </summary>
        /// <returns>A value indicating whether the cache should be cleared on app update.</returns>
        public bool ShouldClearChacheOnAppUpdate()
        {
            var previousVersionText = Preferences.Get("PreviousApplicationVersionKey", "0.0.0");
            var result = CompareVersions(previousVersionText, appSettings.AppVersion) != 0;
            Preferences.Set("PreviousApplicationVersionKey", appSettings.AppVersion);
            return result;
        }

        protected bool CheckWarningForInfoAction(CheckVersionData checkVersionData)
        {
            var currentVersionWiev = Preferences.Get("lastUpdateVersion", "0.0.0");
            var result = false;
            if (!string.IsNullOrEmpty(checkVersionData?.Version))
            {
                result = CompareVersions(currentVersionWiev, checkVersionData?.Version) < 0;
            }

            if (result)
            {
                Preferences.Set("lastUpdateVersion", checkVersionData?.Version);
            }

            return result;
        }

        private int CompareVersions(string version1, string version2)
        {
            string[] ver1 = version1.Split('.');
            string[] ver2 = version2.Split('.');

            int maxLength = Math.Max(ver1.Length, ver2.Length);

            string[] ver1Full = Enumerable.Repeat("0", maxLength).ToArray();
            string[] ver2Full = Enumerable.Repeat("0", maxLength).ToArray();

            Array.Copy(ver1, ver1Full, ver1.Length);
            Array.Copy(ver2, ver2Full, ver2.Length);

            int result = ver1Full.Zip(ver2Full, (v1, v2) =>
            {
                int width = Math.Max(v1.Length, v2.Length);
                v1 = v1.PadLeft(width, '0');
                v2 = v2.PadLeft(width, '0');
                return v1.CompareTo(v2);
            }).FirstOrDefault(i => i != 0);

            return result;
        }
    }
}
