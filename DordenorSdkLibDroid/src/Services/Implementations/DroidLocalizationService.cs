/*
 * Gives the base localization service the device culture by turning the Java default locale, such
 * as en_US, into a .NET culture name like en-US.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using System.Globalization;

using Java.Util;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidLocalizationService : BaseLocalizationService, ILocalizationService
    {
        public DroidLocalizationService(AppSettings appSettings, IRestartAppService restartAppService):base(appSettings , restartAppService)
        {
        }

        public override CultureInfo GetCurrentCultureInfo()
        {
            // Only underscores are replaced; the base class's GetProperCultureInfo resolves the
            // resulting name.
            var locale = Locale.Default.ToString().Replace("_", "-");

            return this.GetProperCultureInfo(locale);
        }
    }
}
