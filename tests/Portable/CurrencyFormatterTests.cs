using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Xunit;

namespace Jaldavel.Tests.Portable
{
    public class CurrencyFormatterTests
    {
        [Theory]
        [InlineData("pl", "PLN", "1 234,50 zł")]
        [InlineData("pl", "EUR", "1 234,50 €")]
        [InlineData("de", "EUR", "1.234,50 €")]
        [InlineData("de", "PLN", "1.234,50 PLN")]
        [InlineData("en", "PLN", "1,234.50 PLN")]
        [InlineData("en", "EUR", "€1,234.50")]
        public void FormatsAmountForAppLanguage(string language, string currency, string expected)
        {
            var formatter = PortableContainer.Build(language).Resolve<ICurrencyFormatter>();

            var text = formatter.Format(1234.5m, currency);

            Assert.Equal(expected, text.Replace('\u00A0', ' ').Replace('\u202F', ' '));
        }
    }
}
