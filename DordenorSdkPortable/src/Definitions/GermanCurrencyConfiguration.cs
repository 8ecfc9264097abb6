/*
 * Currency settings for the "de" culture. PLN is shown by its code and EUR by the euro sign; any
 * other code uses the base class's default settings.
 */
using Dordenor.Sdk.Abstractions.Definitions;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Definitions
{
    public class GermanCurrencyConfiguration : BaseCurrencyConfiguration
    {
        public const string Culture = "de";

        protected override IDictionary<string, CurrencySettings> CurrencyMap { get; } = new Dictionary<string, CurrencySettings>
        {
            ["PLN"] = new CurrencySettings("PLN", "PLN", Culture),
            ["EUR"] = new CurrencySettings("EUR", "€", Culture)
        };
    }
}
