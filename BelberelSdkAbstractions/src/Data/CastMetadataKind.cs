/*
 * Value types a cast metadata entry can hold: double, int or string.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum CastMetadataKind
    {
        Double,
        Int,
        String
    }
}
