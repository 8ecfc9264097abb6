/*
 * Chooses one currency configuration at construction by trying lookup keys from most to least
 * specific, then formats amounts with it.
 */
using Autofac.Features.Indexed;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;
using System.Globalization;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
	public class CurrencyFormatter : ICurrencyFormatter
	{
		readonly ICurrencyConfiguration currencyConfiguration;

		public CurrencyFormatter(IIndex<string, ICurrencyConfiguration> currencySettingsDict, ILocalizationService localizationService)
		{
			var appLanguage = localizationService.GetApplicationLanguage();
			var cultureInfo = CultureInfo.CurrentCulture;

			// Lookup order: application language, current culture name, the parent culture name,
			// then the empty-string key; for example, culture "de-AT" tries "de-AT" before "de".
			string[] keys = { appLanguage, cultureInfo.Name, cultureInfo.Parent.Name, string.Empty };

			ICurrencyConfiguration tempCurrencyConfiguration = null;

			foreach(var key in keys)
			{
				if(currencySettingsDict.TryGetValue(key, out tempCurrencyConfiguration))
                {
					break;
                }
			}

			// Holds the first match, or null when none of the keys was registered.
			currencyConfiguration = tempCurrencyConfiguration;
		}

		public string Format(decimal value, string currencyCode)
		{
			// "{0:C}" takes the currency symbol and layout from the provider the configuration
			// returns for the given code.
			return string.Format(currencyConfiguration.GetFormatProvider(currencyCode), "{0:C}", value);
		}
	}
}
