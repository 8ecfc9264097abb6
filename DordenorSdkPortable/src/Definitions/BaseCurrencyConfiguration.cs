/*
 * Resolves a format provider for a currency code. Each subclass supplies a map of per-currency
 * settings, and any code missing from that map falls back to default settings built for that code.
 */
using Dordenor.Sdk.Abstractions.Definitions;
using System;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Definitions
{
    public abstract class BaseCurrencyConfiguration : ICurrencyConfiguration
    {
        protected abstract IDictionary<string, CurrencySettings> CurrencyMap { get; }

        public virtual IFormatProvider GetFormatProvider(string currencyCode)
        {
            if (!CurrencyMap.TryGetValue(currencyCode, out CurrencySettings currencySettings))
                currencySettings = CurrencySettings.GetDefaultCurrencySettings(currencyCode);

            return currencySettings.FormatProvider;
        }
    }
}
