/*
 * Value converters of the Xamarin.Forms SDK part: capital letter, upper case, empty label fallback.
 */
using System.Globalization;
using Dordenor.Sdk.XF.Converters;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.XF
{
    public class XFConvertersTests
    {
        private class TextCase
        {
            public bool IsUpper { get; set; }
        }

        [Fact]
        public void CapitalLetterConverter_UpperCasesFirstCharacter()
        {
            var converter = new CapitalLetterConverter();

            Assert.Equal("Hello world", converter.Convert("hello world", typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void CapitalLetterConverter_GivesEmptyText_WhenParameterSaysNoOrTextStartsWithSpace()
        {
            var converter = new CapitalLetterConverter();

            Assert.Equal(string.Empty, converter.Convert("hello", typeof(string), false, CultureInfo.InvariantCulture));
            Assert.Equal(string.Empty, converter.Convert(" hello", typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ToUpperCaseConverter_FollowsBoundSwitch()
        {
            var converter = new ToUpperCaseConverter();
            var textCase = new TextCase();
            var parameter = new Binding(nameof(TextCase.IsUpper), source: textCase);

            Assert.Equal("Live", converter.Convert("Live", typeof(string), parameter, CultureInfo.InvariantCulture));

            textCase.IsUpper = true;
            Assert.Equal("LIVE", converter.Convert("Live", typeof(string), parameter, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void EmptyLabelConverter_ShowsParameterForBlankText()
        {
            var converter = new EmptyLabelConverter();

            Assert.Equal("No title", converter.Convert("  ", typeof(string), "No title", CultureInfo.InvariantCulture));
            Assert.Equal("News", converter.Convert("News", typeof(string), "No title", CultureInfo.InvariantCulture));
        }
    }
}
