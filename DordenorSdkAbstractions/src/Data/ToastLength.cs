/*
 * How long a toast stays on screen.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum ToastLength
    {
        Short,
        Long
    }
}
