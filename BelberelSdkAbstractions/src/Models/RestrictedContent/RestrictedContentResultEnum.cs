/*
 * One code for each combination of adult, parental-control and channel-locked conditions, with 0
 * for available content.
 */
namespace Belberel.Sdk.Abstractions.Models.RestrictedContent
{
    public enum RestrictedContentResultEnum
    {
        ContentAvailable = 0,
        /// <summary>
        /// These are plain codes, not flags: IsAdult (4) | IsChannelLocked (6) gives 6, not
        /// IsAdultIsChannelLocked (2).
        /// </summary>
        IsAdultIsParentalControlIsChannelLocked = 1,
        IsAdultIsChannelLocked = 2,
        IsAdultIsParentalControl = 3,
        IsAdult = 4,
        IsParentalControlIsChannelLocked = 5,
        IsChannelLocked = 6,
        IsParentalControl = 7,
        IsAdult_IsParentalControl_IsChannelLocked = IsAdultIsParentalControlIsChannelLocked,
        IsAdult_IsChannelLocked = IsAdultIsChannelLocked,
        IsAdult_IsParentalControl = IsAdultIsParentalControl,
        IsParentalControl_IsChannelLocked = IsParentalControlIsChannelLocked
    }
}
