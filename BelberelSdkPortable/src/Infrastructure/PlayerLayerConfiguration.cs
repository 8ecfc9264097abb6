/*
 * Maps layer names to player view layers obtained from an IPlayerLayerProvider; the map starts
 * empty and ConfigurePlayerLayers adds the single "Stream" entry.
 */
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Infrastructure
{
    public class PlayerLayerConfiguration : IPlayerLayerConfiguration
    {
        protected readonly IPlayerLayerProvider playerLayerProvider;

        public IDictionary<string, IPlayerViewLayer> PlayerLayersDictionary { get; private set; }

        public PlayerLayerConfiguration(
            IPlayerLayerProvider playerLayerProvider)
        {
            this.PlayerLayersDictionary = new Dictionary<string, IPlayerViewLayer>();

            this.playerLayerProvider = playerLayerProvider;
        }

        /// <summary>
        /// A second call throws, since Dictionary.Add rejects the existing "Stream" key.
        /// </summary>
        public virtual void ConfigurePlayerLayers()
        {
            this.PlayerLayersDictionary.Add("Stream", this.playerLayerProvider.GetStreamLayer());
        }
    }
}
