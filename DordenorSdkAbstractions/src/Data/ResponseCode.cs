/*
 * Result code of a device registration call.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum ResponseCode
    {
    }
}
