/*
 * Play-related tile state: watching status, channel data, a play-clicked flag, age and adult info,
 * a navigation model and the play button variant.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITilePlayModel : ITileWatchingStatus, IBaseChannelData
    {
        bool IsPlayClicked { get; set; } 

        int? AgeRating { get; set; }

        bool IsAdultContent { get; set; }

        BelberelNavigationModel AssetNavigationParameter { get; }

        PlayButtonType PlayButtonType { get; set; }
    }
}
