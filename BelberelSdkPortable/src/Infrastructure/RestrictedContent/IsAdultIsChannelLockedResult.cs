/*
 * Fixed IRestrictedContent for adult content on a locked channel with parental control off; it
 * supplies message key "sdk.pin2" with ok and cancel button keys, the same for every instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsAdultIsChannelLockedResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => true;

        public bool IsParentalControlEnabled => false;

        public bool IsChannelLocked => true;

        public string MessageKey => "sdk.pin2";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsAdult_IsChannelLocked;
    }
}
