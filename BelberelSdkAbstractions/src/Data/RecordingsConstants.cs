/*
 * Holds the default count of 12 recordings to get; as a const, the value is copied into callers at
 * compile time.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public static class RecordingsConstants
    {
        public const int DefaultNumberOfRecordingsToGet = 12;
    }
}
