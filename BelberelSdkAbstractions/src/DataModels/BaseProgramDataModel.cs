/*
 * An EPG programme as cached per channel: the tile identity plus channel, title and time slot.
 */
using System;
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class BaseProgramDataModel : BaseTileDataModel
    {
        public string ChannelCodename { get; set; }

        public string Title { get; set; }

        public string OriginalTitle { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset Stop { get; set; }
    }
}
