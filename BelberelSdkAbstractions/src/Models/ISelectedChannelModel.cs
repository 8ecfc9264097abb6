/*
 * Selected channel state: guide icon visibility, base channel data, status, favourite flags and
 * product codenames.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface ISelectedChannelModel : ITvGuideIconVisibilityModel, IBaseChannelData
    {
        ChannelStatusModel Status { get; set; }

        bool IsFavourite { get; set; }

        bool IsFavouritesVisible { get; set; }

        List<string> ProductCodenames { get; set; }
    }
}
