/*
 * Declares raw EPG tile API calls that filter channel, program and now-on-TV tiles and fetch
 * available days, each pairing an args type with a wrapped response.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Epg.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IEpgTileApiService
    {
        Task<ApiResponseWrapper<FilterChannelTilesResponse>> FilterChannelTilesAsync(FilterChannelTilesArgs args);
        Task<ApiResponseWrapper<FilterProgramTilesResponse>> FilterProgramTilesAsync(FilterProgramTilesArgs args);
        Task<ApiResponseWrapper<GetTilesAvailableDaysResponse>> GetAvailableDaysAsync(GetTilesAvailableDaysArgs args);
        Task<ApiResponseWrapper<FilterNowOnTvTilesResponse>> FilterNowOnTvTilesAsync(FilterNowOnTvTilesArgs args);
    }
}
