/*
 * Fixed IRestrictedContent for parental control alone, with no adult flag and the channel
 * unlocked; it returns message key "sdk.pin7" plus ok and cancel button keys for every instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsParentalControlResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => false;

        public bool IsParentalControlEnabled => true;

        public bool IsChannelLocked => false;

        public string MessageKey => "sdk.pin7";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsParentalControl;
    }
}
