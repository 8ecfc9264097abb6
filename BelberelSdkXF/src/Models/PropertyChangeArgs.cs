/*
 * Shared change-notification arguments for the XF models, one cached instance per property name.
 */
using System.ComponentModel;

namespace Belberel.Sdk.XF.Models
{
    internal static class PropertyChangeArgs
    {
        internal static readonly PropertyChangedEventArgs BoxOpacity = new PropertyChangedEventArgs(nameof(BoxOpacity));
        internal static readonly PropertyChangedEventArgs ChannelCodename = new PropertyChangedEventArgs(nameof(ChannelCodename));
        internal static readonly PropertyChangedEventArgs ChannelsListGrouped = new PropertyChangedEventArgs(nameof(ChannelsListGrouped));
        internal static readonly PropertyChangedEventArgs Date = new PropertyChangedEventArgs(nameof(Date));
        internal static readonly PropertyChangedEventArgs HourMinuteModel = new PropertyChangedEventArgs(nameof(HourMinuteModel));
        internal static readonly PropertyChangedEventArgs IsBoxViewDividerVisible = new PropertyChangedEventArgs(nameof(IsBoxViewDividerVisible));
        internal static readonly PropertyChangedEventArgs IsCurrentTime = new PropertyChangedEventArgs(nameof(IsCurrentTime));
        internal static readonly PropertyChangedEventArgs IsSelected = new PropertyChangedEventArgs(nameof(IsSelected));
        internal static readonly PropertyChangedEventArgs Name = new PropertyChangedEventArgs(nameof(Name));
        internal static readonly PropertyChangedEventArgs ShortName = new PropertyChangedEventArgs(nameof(ShortName));
        internal static readonly PropertyChangedEventArgs StringHour = new PropertyChangedEventArgs(nameof(StringHour));
    }
}
