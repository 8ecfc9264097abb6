/*
 * Where a currency symbol stands for positive amounts; values follow NumberFormatInfo.CurrencyPositivePattern.
 */
namespace Dordenor.Sdk.Abstractions.Definitions
{
    public enum CurrencyPositivePattern
    {
        Behind = 3
    }
}
