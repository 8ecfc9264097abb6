/*
 * Fixed IRestrictedContent for parental control together with a locked channel, without the adult
 * flag; it returns message key "sdk.pin5" plus ok and cancel button keys for every instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsParentalControlIsChannelLockedResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => false;

        public bool IsParentalControlEnabled => true;

        public bool IsChannelLocked => true;

        public string MessageKey => "sdk.pin5";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsParentalControl_IsChannelLocked;
    }
}
