/*
 * State of the user token; names that writers and readers use for one state stand on one value.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum TokenValidity
    {
        Missing = 0,
        Empty = Missing,
        Valid = 1,
        ValidToken = Valid,
        Expired = 2,
        Invalid = Expired
    }
}
