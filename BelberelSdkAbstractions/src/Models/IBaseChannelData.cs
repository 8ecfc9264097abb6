/*
 * Channel identity and display fields: numeric id, codename, name, published flag, icon and icon
 * visibility.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface IBaseChannelData
    {
        int ChannelId { get; set; }

        string ChannelCodename { get; set; }

        string ChannelName { get; set; }

        bool  IsChannelPublished { get; set; }

        string ChannelIcon { get; set; }

        bool IsChannelIconVisible { get; set; }
    }
}
