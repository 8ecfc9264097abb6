/*
 * A view that asynchronously animates to a PlayerTransform over a given duration.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Infrastructure
{
    public interface IAnimateableView
    {
        Task AnimateTransformAsync(PlayerTransform transform, double duration);
    }
}
