/*
 * Localized strings by "module.key", with placeholders and plurals.
 */
using System.Reflection;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IStringsService
    {
        string Format(string key);

        string Format(string key, object dynamicDataObject);

        string GetSimpleStringFromLanguage(string stringKey, Assembly assembly, string cultureInfoLanguage, string stringsAssemblyDir);

        void RegisterStrings(string key, Assembly assembly, string forceCultureInfoLanguage, string stringsAssemblyDir);
    }
}
