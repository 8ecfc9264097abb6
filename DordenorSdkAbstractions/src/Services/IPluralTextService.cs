/*
 * Picks the plural form of a word for a number in one language.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IPluralTextService
    {
        string PluralizeText(int number, string singular, params string[] plurals);
    }
}
