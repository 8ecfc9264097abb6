/*
 * Fixed IRestrictedContent for adult content alone, with parental control off and the channel
 * unlocked; it returns message key "sdk.pin4" plus ok and cancel button keys for every instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsAdultResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => true;

        public bool IsParentalControlEnabled => false;

        public bool IsChannelLocked => false;

        public string MessageKey => "sdk.pin4";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsAdult;
    }
}
