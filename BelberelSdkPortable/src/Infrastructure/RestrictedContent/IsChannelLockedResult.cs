/*
 * Fixed IRestrictedContent for a locked channel alone, with no adult flag and parental control
 * off; it returns message key "sdk.pin6" plus ok and cancel button keys for every instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsChannelLockedResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => false;

        public bool IsParentalControlEnabled => false;

        public bool IsChannelLocked => true;

        public string MessageKey => "sdk.pin6";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsChannelLocked;
    }
}
