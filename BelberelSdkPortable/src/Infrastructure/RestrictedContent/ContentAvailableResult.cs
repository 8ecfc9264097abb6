/*
 * Fixed IRestrictedContent for content with no restriction: every flag is false, all three text
 * keys are empty strings, and the result value is ContentAvailable for every instance.
 */
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Portable.Infrastructure.RestrictedContent
{
    public class ContentAvailableResult : IRestrictedContent
    {
        public string CancelButtonKey => string.Empty;

        public bool IsAdultContent => false;

        public bool IsParentalControlEnabled => false;

        public bool IsChannelLocked => false;

        public string MessageKey => string.Empty;

        public string OkButtonKey => string.Empty;

        public RestrictedContentResultEnum RestrictedContentResult => RestrictedContentResultEnum.ContentAvailable;
    }
}
