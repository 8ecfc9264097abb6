/*
 * Synchronous get and set of a view's PlayerTransform; IAnimateableView adds the animated form.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Infrastructure
{
    public interface ITransformableView
    {
        PlayerTransform GetTransform();

        void SetTransform(PlayerTransform playerTransform);
    }
}
