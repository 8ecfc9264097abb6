/*
 * Fixed IRestrictedContent for the case where adult content, parental control and a channel lock
 * all apply; it returns message key "sdk.pin1" plus ok and cancel button keys, identical for every
 * instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsAdultIsParentalControlIsChannelLockedResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => true;

        public bool IsParentalControlEnabled => true;

        public bool IsChannelLocked => true;

        public string MessageKey => "sdk.pin1";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsAdult_IsParentalControl_IsChannelLocked;
    }
}
