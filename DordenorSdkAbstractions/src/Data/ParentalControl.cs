/*
 * The user's parental control: whether it is on and the age limit it sets.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class ParentalControl
    {
        public bool IsParentalControlEnabled { get; set; }

        public int? AgeLimit { get; set; }
    }
}
