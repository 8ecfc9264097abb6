/*
 * Chooses among a singular form and up to two plural forms, based on the number's value and its
 * last one and two digits.
 */
using System;
using System.Linq;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations.PluralServices
{
    public class PolishPluralTextService : IPluralTextService
    {
        public string PluralizeText(int number, string singular, params string[] plurals)
        {
            //  Used if the number is negative.
            if (number < 0 )
            {
                return PluralizeText(-number, singular, plurals);
            }

            // Missing forms fall back. With no plurals, every case uses singular; with one plural,
            // both plural cases use it.
            string pluralOne = plurals.Count() > 0 ? plurals[0] : singular;
            string pluralTwo = plurals.Count() > 1 ? plurals[1] : pluralOne;

            string text = string.Empty;
            int modUnch = number % 10;

            //  Using second plural form if equal to zero or in range of five to twenty-one.
            if (number == 0 || number >= 5 && number <= 21)
            {
                text = pluralTwo;
            }
            //  Using singular form if number is equal to one.
            else if (number == 1)
            {
                text = singular;
            }
            //  Using first plural form if number is in need of it.
            else if (number >= 2 && number <= 4 || modUnch >= 2 && modUnch <= 4 && (number % 100 < 12 || number % 100 > 14))
            {
                text = pluralOne;
            }
            //  Using default if none of the above applicable.
            if (string.IsNullOrWhiteSpace(text))
            {
                return pluralTwo;
            }
            return text;
            
        }
    }
}
