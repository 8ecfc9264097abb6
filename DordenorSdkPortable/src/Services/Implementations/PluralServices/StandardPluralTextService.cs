/*
 * Picks singular for 1 or -1 and the first plural for every other number, including 0. It falls
 * back to singular when no plural is given.
 */
using System.Linq;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations.PluralServices
{
    public class StandardPluralTextService : IPluralTextService
    {
        public string PluralizeText(int number, string singular, params string[] plurals)
        {
            if (number < 0)
            {
                return this.PluralizeText(-number, singular, plurals);
            }

            return number == 1 ? singular : plurals.Count() > 0 ? plurals[0] : singular;
        }
    }
}
