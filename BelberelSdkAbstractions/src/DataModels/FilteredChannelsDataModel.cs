/*
 * The channel list of one channel filter, as kept in the EPG cache.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class FilteredChannelsDataModel : BaseDataModel
    {
        public List<BaseChannelDataModel> Channels { get; set; }
    }
}
