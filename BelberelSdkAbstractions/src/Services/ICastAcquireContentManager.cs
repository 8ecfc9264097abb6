/*
 * Fetches cast DRM data for a content codename asynchronously.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ICastAcquireContentManager
    {
        Task<CastDrmData> CallCastAcquireContentAsync(string codename);
    }
}
