/*
 * Declares an asynchronous transform to an expected player state, and cancellation of the current
 * transform.
 */
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerTransformer
    {
        Task SetTransformAsync(string expectedPlayerState);

        Task CancelCurrentTransformAsync();
    }
}
