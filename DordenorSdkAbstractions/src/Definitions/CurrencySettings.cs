/*
 * A currency's symbol and placement in one culture, as a format provider.
 */
using System.Globalization;

namespace Dordenor.Sdk.Abstractions.Definitions
{
    public class CurrencySettings
    {
        public CurrencySettings(string currencyCode, string currencySymbol, string culture)
        {
            this.CurrencyCode = currencyCode;
            this.CurrencySymbol = currencySymbol;
            this.Culture = culture;
        }

        public string CurrencyCode { get; }

        public string CurrencySymbol { get; }

        public string Culture { get; }

        public CurrencyPositivePattern? PositivePattern { get; set; }

        public NumberFormatInfo FormatProvider
        {
            get
            {
                var format = (NumberFormatInfo)new CultureInfo(this.Culture).NumberFormat.Clone();
                format.CurrencySymbol = this.CurrencySymbol;
                if (this.PositivePattern.HasValue)
                {
                    format.CurrencyPositivePattern = (int)this.PositivePattern.Value;
                }

                return format;
            }
        }

        public static CurrencySettings GetDefaultCurrencySettings(string currencyCode)
        {
            return new CurrencySettings(currencyCode, currencyCode, CultureInfo.CurrentCulture.Name) { PositivePattern = CurrencyPositivePattern.Behind };
        }
    }
}
