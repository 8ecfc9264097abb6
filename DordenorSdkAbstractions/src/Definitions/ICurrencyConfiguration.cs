/*
 * Gives the number format for a currency code in one language.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Definitions
{
    public interface ICurrencyConfiguration
    {
        IFormatProvider GetFormatProvider(string currencyCode);
    }
}
