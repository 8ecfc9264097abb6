/*
 * A channel with what the EPG shows of it: name, icon, order, stream and visibility.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class ChannelDataModel : BaseChannelDataModel
    {
        public string Title { get; set; }

        public string OriginalTitle { get; set; }

        public string ChannelIcon { get; set; }

        public int OrderNumber { get; set; }

        public bool HasPlayableStream { get; set; }

        public bool HideInEpg { get; set; }

        public IEnumerable<string> ProductCodenames { get; set; } = new List<string>();
    }
}
