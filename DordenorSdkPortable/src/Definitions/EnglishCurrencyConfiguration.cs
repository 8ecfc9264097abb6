/*
 * Currency settings for the "en" culture with PLN and EUR entries. PLN is shown by its code and
 * uses the Behind positive pattern; other codes fall back through the base class.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Portable.Definitions
{
    public class EnglishCurrencyConfiguration : BaseCurrencyConfiguration
    {
        public const string Culture = "en";

        protected override IDictionary<string, CurrencySettings> CurrencyMap { get; } = new Dictionary<string, CurrencySettings>
        {
            ["PLN"] = new CurrencySettings("PLN", "PLN", Culture) { PositivePattern = CurrencyPositivePattern.Behind },
            ["EUR"] = new CurrencySettings("EUR", "€", Culture)
        };
    }
}
