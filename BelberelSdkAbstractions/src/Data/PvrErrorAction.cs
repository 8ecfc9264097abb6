/*
 * PVR error handling actions; ErrorAppeared and OverrideRecord continue at 3 and 4.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum PvrErrorAction
    {
        RepeatRequest = 0,
        DeleteAndRepeatRequest = 1,
        Empty = 2,
        ErrorAppeared,
        OverrideRecord
    }
}
