/*
 * Adult flag and nullable age rating used for restriction checks.
 */
namespace Belberel.Sdk.Abstractions.Models.RestrictedContent
{
    public interface IRestrictedContentModel
    {
        bool IsAdultContent { get; set; }
            
        int? AgeRating { get; set; }
    }
}
