/*
 * Fixed IRestrictedContent for adult content with parental control enabled and the channel
 * unlocked; it returns message key "sdk.pin3" plus ok and cancel button keys, identical for every
 * instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class IsAdultIsParentalControlResult : IRestrictedContent
    {
        public string CancelButtonKey => "sdk.cancel";

        public bool IsAdultContent => true;

        public bool IsParentalControlEnabled => true;

        public bool IsChannelLocked => false;

        public string MessageKey => "sdk.pin3";

        public string OkButtonKey => "sdk.ok";

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.IsAdult_IsParentalControl;
    }
}
