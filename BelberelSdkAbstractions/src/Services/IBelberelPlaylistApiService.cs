using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBelberelPlaylistApiService
    {
        /// <summary>
        /// <b>Secure.</b> Adds a single content to playlist.
        /// </summary>
        Task<ApiResponseWrapper<AddMediaContentPlaylistResult>> AddMediaContentAsync(AddMediaContentPlaylistArgs args);

        /// <summary>
        /// Retrieves content playlist.
        /// </summary>
        Task<ApiResponseWrapper<GetContinueContentsResponse>> GetContinueContentsAsync(GetContinueContentsArgs args);

        /// <summary>
        /// <b>Secure.</b> Retrieves playlist content.
        /// </summary>
        Task<ApiResponseWrapper<GetPlaylistMediaContentsResponse>> GetPlaylistMediaContentsAsync(GetPlaylistMediaContentsArgs args);

        /// <summary>
        /// <b>Secure.</b> Removes content from playlist.
        /// </summary>
        Task<ApiResponseWrapper<RemoveMediaContentPlaylistResult>> RemoveMediaContentAsync(RemoveMediaContentPlaylistArgs args);

        /// <summary>
        /// <b>Secure.</b> Adds multiple contents to playlist in batch.
        /// </summary>
        Task<ApiResponseWrapper<SetMediaContentsResult>> SetMediaContentsAsync(SetMediaContentsArgs args);
    }
}
