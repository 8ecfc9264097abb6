/*
 * Currency settings for the "pl" culture. PLN is shown as "zł" and EUR as "€"; any other code
 * falls back to the default settings from the base class.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Portable.Definitions
{
    public class PolishCurrencyConfiguration : BaseCurrencyConfiguration
    {
        public const string Culture = "pl";

        protected override IDictionary<string, CurrencySettings> CurrencyMap { get; } = new Dictionary<string, CurrencySettings>
        {
            ["PLN"] = new CurrencySettings("PLN", "zł", Culture), //"how PLN should be visible in that country"
            ["EUR"] = new CurrencySettings("EUR", "€", Culture)
        };
    }
}
