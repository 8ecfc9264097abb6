using System;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Xunit;

namespace Jaldavel.Tests.Portable
{
    public class StringsServiceTests
    {
        private static IStringsService Register(string language)
        {
            var strings = PortableContainer.Build(language).Resolve<IStringsService>();
            strings.RegisterStrings("test", typeof(StringsServiceTests).Assembly, language, "Portable.Strings");
            return strings;
        }

        [Theory]
        [InlineData(1, "Znaleziono 1 plik")]
        [InlineData(3, "Znaleziono 3 pliki")]
        [InlineData(5, "Znaleziono 5 plików")]
        [InlineData(22, "Znaleziono 22 pliki")]
        public void PolishPluralGroupPicksTheFormForTheNumber(int count, string expected)
        {
            Assert.Equal(expected, Register("pl").Format("test.files", new { count }));
        }

        [Fact]
        public void EnglishPluralAndPlaceholder()
        {
            var strings = Register("en");

            Assert.Equal("1 file found", strings.Format("test.files", new { count = 1 }));
            Assert.Equal("2 files found", strings.Format("test.files", new { count = 2 }));
            Assert.Equal("Hello Ann", strings.Format("test.hello", new { name = "Ann" }));
        }

        [Fact]
        public void LanguageFileOverridesDefaultAndDefaultFillsGaps()
        {
            var strings = Register("pl");

            Assert.Equal("Witaj Ann", strings.Format("test.hello", new { name = "Ann" }));
            Assert.Equal("English only", strings.Format("test.onlyEnglish"));
        }

        [Fact]
        public void MissingKeyComesBackInBracesAndEmptyMarkerAsEmpty()
        {
            var strings = Register("en");

            Assert.Equal("{test.missing}", strings.Format("test.missing"));
            Assert.Equal("{other.hello}", strings.Format("other.hello"));
            Assert.Equal(string.Empty, strings.Format("test.blank"));
        }

        [Fact]
        public void KeyWithoutModuleIsRejected()
        {
            Assert.Throws<ArgumentException>(() => Register("en").Format("hello"));
        }
    }
}
