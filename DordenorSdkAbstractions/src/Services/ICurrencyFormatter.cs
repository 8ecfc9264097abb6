/*
 * Formats an amount in a currency for the app language.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ICurrencyFormatter
    {
        string Format(decimal value, string currencyCode);
    }
}
