/*
 * Turns an AcquireContentResponseV2 into PlaybackData, the type IAcquireContentManager hands its
 * success handler.
 */
using System.Threading.Tasks;
using Dordenor.Video.Contracts;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IAcquireContentParser
    {
       Task<PlaybackData> ParseAcquireContentAsync(AcquireContentResponseV2 response);
    }
}
