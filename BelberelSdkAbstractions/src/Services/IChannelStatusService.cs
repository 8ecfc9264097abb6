/*
 * Channel status lookups that return a dictionary keyed by int channel id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IChannelStatusService
    {
        Task<Dictionary<int, ChannelStatusResponse>> GetChannelStatusAsync(IEnumerable<int> channelsIds);

        /// <summary>
        /// Single-id variant that still returns a dictionary.
        /// </summary>
        Task<Dictionary<int, ChannelStatusResponse>> GetChannelStatusAysnc(int channelId);
    }
}
