/*
 * Player view layers keyed by name, plus a parameterless ConfigurePlayerLayers method.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Infrastructure
{
    public interface IPlayerLayerConfiguration
    {
        IDictionary<string, IPlayerViewLayer> PlayerLayersDictionary { get; }

        void ConfigurePlayerLayers();
    }
}
