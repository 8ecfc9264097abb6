/*
 * Outcome of a restricted-content check: the three condition flags, the combined result, and
 * message and button key strings.
 */
namespace Belberel.Sdk.Abstractions.Models.RestrictedContent
{
    public interface IRestrictedContent
    {
        string CancelButtonKey { get; }

        bool IsAdultContent { get; }
        
        bool IsChannelLocked { get; }

        bool IsParentalControlEnabled { get; }

        string MessageKey { get; }

        string OkButtonKey { get; }

        RestrictedContentResultEnum RestrictedContentResult { get; }
    }
}
