/*
 * The app language and culture, and changing them.
 */
using System.Globalization;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ILocalizationService
    {
        Task ChangeAppLanguageAsync(string language);

        CultureInfo ForceCultureInfo(string netLanguage);

        CultureInfo GetApplicationCultureInfo();

        string GetApplicationLanguage();

        CultureInfo GetCurrentCultureInfo();
    }
}
