/*
 * Enumerates two prime-time kinds, Fixed and Now; Fixed is zero.
 */
using Belberel.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Portable.Models
{
    public enum PrimeTimeType
    {
        Fixed,
        Now
    }
}
