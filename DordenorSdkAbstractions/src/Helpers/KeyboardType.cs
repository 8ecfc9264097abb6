/*
 * Keyboard asked for by an input alert; Number and Numeric name the same keyboard.
 */
namespace Dordenor.Sdk.Abstractions.Helpers
{
    public enum KeyboardType
    {
        Default,
        Password,
        Numeric,
        Number = Numeric,
        NumericPassword
    }
}
